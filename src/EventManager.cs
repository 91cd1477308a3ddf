/*
 * Static hub for menu and respawn events. Each raise method invokes its event directly, so it
 * needs at least one subscriber, since invoking a null event throws a NullReferenceException.
 */
using UnityEngine;

public class EventManager : MonoBehaviour
{
	public delegate void QuitClicked();
	public static event QuitClicked OnQuitClicked;
	
	public static void PlayEvent()
	{
		OnPlayClicked();
	}
	
	public delegate void InfoClicked();
	public static event InfoClicked OnInfoClicked;
	
	public static void QuitEvent()
	{
		OnQuitClicked();
	}
	
	public static void InfoEvent()
	{
		OnInfoClicked();
	}
	
	public delegate void SoundClicked();	
	public static event SoundClicked OnSoundClicked;
	/// <summary>
	/// Respawn uses the parameterless SoundClicked delegate type.
	/// </summary>
	public static event SoundClicked OnCarRespawn;

	public static void SoundEvent()
	{
		OnSoundClicked();
	}

	public static void RespawnCar()
	{
		OnCarRespawn();
	}

	public delegate void RespawnCarReq();
	public delegate void PlayClicked();	
	public static event PlayClicked OnPlayClicked;
}
