/*
 * Plays named clips from the store array by cloning a template GameObject that carries a
 * SingleSound and a 2D AudioSource, making one clone per Play call. The first AudioStore to start
 * becomes the static instance and builds that template; any later one destroys its own GameObject.
 */
using UnityEngine;

public class AudioStore : MonoBehaviour {
	public GameObject go_SFX;
	public AudioPack[] store;

	public static AudioStore use;

	void Start () {
		if(use == null) {
			use = this;	
			use.go_SFX = new GameObject();
			use.go_SFX.transform.parent = use.transform;
			use.go_SFX.name = "SS_original";
			use.go_SFX.AddComponent<SingleSound>();
			AudioSource _au = use.go_SFX.AddComponent<AudioSource>();
			_au.playOnAwake = false;
			_au.panLevel = 0f;
		}
		else {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Holds the most recent clone, overwritten on each Play.
	/// </summary>
	private SingleSound ss;
	private GameObject go;

	/// <summary>
	/// Each call makes a new child named after the clip, and its SingleSound destroys it when
	/// playback ends; an unknown name gives a null clip.
	/// </summary>
	public static void Play(string _str, float _pitch=1f) {
		if(use == null) {
			return;
		}
		use.go = Instantiate(use.go_SFX) as GameObject;
		use.go.transform.parent = use.transform;
		use.go.name = _str;
		use.ss = use.go.GetComponent<SingleSound>();
		use.ss.Setup(use.getAudioClip(_str), _pitch);
		use.ss.Play();
	}

	private void PlayJS(string _str) {
		Play (_str, 1f);
	}

	private void PlayJS(string _str, float _pitch=1.0f) {
		Play (_str, _pitch);
	}

	public void playSound (string name, int vol) {
		audio.PlayOneShot(getAudioClip(name), vol);
	}
	
	public void playSound (AudioSource audSource, string name) {
		audSource.PlayOneShot(getAudioClip(name));
	}
	
	public void playSound (AudioSource audSource, string name, int vol) {
		audSource.PlayOneShot(getAudioClip(name), vol);
	}

	/// <summary>
	/// Returns 0 when nothing matches, which is also the index of the first entry.
	/// </summary>
	int getAudioIndex (string audName) {
		for(int _i=0; _i<store.Length; _i ++) {
			if (store[_i].name==audName) {
				return _i;
			}
		}
		return 0;
	}

	int getAudioIndex (AudioClip audClip) {
		for(int _i=0; _i<store.Length; _i ++) {
			if (store[_i].clip==audClip) {
				return _i;
			}			
		}
		return 0;
	}

	/// <summary>
	/// The first entry whose name matches wins.
	/// </summary>
	AudioClip getAudioClip (string audName) {
		for(int _i=0; _i<store.Length; _i ++) {
			if (store[_i].name==audName) {
				return store[_i].clip;
			}
		}
		return null;
	}
}
