/*
 * Applies the configured sorting layer and order to this object's renderer once, at start.
 */
using UnityEngine;

public class StarticleSorter : MonoBehaviour {

	public string layerName;
	public int sortingOrder;

	// Use this for initialization
	void Start () {
		renderer.sortingLayerName = layerName;
		renderer.sortingOrder = sortingOrder;
	}

}
