/*
 * Plays a click from the first AudioSource on this object for every menu button event and toggles
 * mute on all its sources for the sound button. The handlers are removed on destroy.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public AudioClip music1;
	public AudioClip music2;
	[HideInInspector]public AudioSource[] audios;
	
	void Start()
	{
		audios = GetComponents<AudioSource>();
		EventManager.OnInfoClicked += new EventManager.InfoClicked(PlayButton);
		EventManager.OnPlayClicked += new EventManager.PlayClicked(PlayButton);
		EventManager.OnSoundClicked += new EventManager.SoundClicked(PlayButton);
		EventManager.OnQuitClicked += new EventManager.QuitClicked(PlayButton);
		// Subscribed after PlayButton, so a sound click plays the click and then flips mute.
		EventManager.OnSoundClicked += new EventManager.SoundClicked(SoundOnOff);
	}
	
	private void PlayButton()
	{
		// Needs at least one AudioSource; a click that is still playing is not restarted.
		if(!audios[0].isPlaying)
		{	
			audios[0].Play();
		}
	}
	
	private void SoundOnOff()
	{
		Debug.Log ("dasdasdas");
		foreach(AudioSource a in audios)
		{
			if(a.mute)
			{
				a.mute = false;
			}
			else
			{
				a.mute = true;
			}
		}
	}
	
	private void OnDestroy()
	{
		EventManager.OnInfoClicked -= new EventManager.InfoClicked(PlayButton);
		EventManager.OnPlayClicked -= new EventManager.PlayClicked(PlayButton);
		EventManager.OnSoundClicked -= new EventManager.SoundClicked(PlayButton);
		EventManager.OnQuitClicked -= new EventManager.QuitClicked(PlayButton);
		EventManager.OnSoundClicked -= new EventManager.SoundClicked(SoundOnOff);
	}
}
