/*
 * Flips the terrain's heightmap once at start by reversing its row order.
 */
using UnityEngine;

public class TerrainRotation : MonoBehaviour {
	
	void Start () {
		Terrain terrain = transform.GetComponent<Terrain> ();
		TerrainData terrainD = terrain.terrainData;
		float[,] baseData = terrainD.GetHeights (0, 0, terrainD.heightmapWidth, terrainD.heightmapHeight);
		float[,] invData = new float[terrainD.heightmapWidth, terrainD.heightmapHeight];
		for (int i=0; i<terrainD.heightmapHeight; i++) {
			for (int j=0; j< terrainD.heightmapWidth; j++) {
				// Row i takes source row height-1-i, so with 513 rows row 0 gets row 512.
				invData[i,j] = baseData[terrainD.heightmapHeight-i-1, j];
			}
		}
		terrainD.SetHeights (0, 0, invData);
	}	
}
