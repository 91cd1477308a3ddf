/*
 * Plays one clip on the attached AudioSource and destroys its GameObject once playback ends,
 * either when Update sees it stopped or when Destroy is called.
 */
using UnityEngine;

public class SingleSound : MonoBehaviour {
	private bool b_Playing;

	public void Setup(AudioClip _au, float _pitch) {
		audio.clip = _au;
		audio.pitch = _pitch;
	}

	public void Play(float _delay=0f) {
		// Further Play calls while playing are ignored.
		if(!b_Playing) {
			audio.PlayDelayed(_delay);
		}
		b_Playing = true;
	}

	void Update () {
		if(b_Playing) {
			if(!audio.isPlaying) {
				b_Playing = false;
				Destroy(gameObject);
			}
		}
	}

	public void Destroy() {
		if(audio.isPlaying) {
			audio.Stop();
		}
		b_Playing = false;
		Destroy(gameObject);
	}
}
