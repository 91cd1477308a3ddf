/*
 * Keeps this object across scene loads and frees unused assets at start.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	void Start()
	{
		DontDestroyOnLoad(gameObject);
		
		Resources.UnloadUnusedAssets();
	}
}
