/*
 * Pairs a name with an audio clip; MainScene fills AudioStore.store with such pairs.
 */
using UnityEngine;

[System.Serializable]
public class AudioPack {
	public string name;
	public AudioClip clip;
}
