/*
 * Shakes and zooms the main camera for weapon, nuke and score effects, one shake at a time. Every
 * Play method stops running coroutines before starting its own. The nuke, arty and rocket flags
 * set the priority: a nuke blocks all but score, arty blocks rocket and MG, and rocket blocks MG.
 * Each shake keeps full strength for three quarters of its duration, then fades, and finally
 * restores the camera's original size and position.
 */
using UnityEngine;
using System.Collections;

public class CamshakeManager : MonoBehaviour
{
	public float artyEndShakeDuration;
	public float artyEndStrength;
	public float artyStartShakeDuration;
	public float artyStartStrength;
	public float rocketShakeDuration;
	public float rocketStrength;
	public float MGShakeDuration;
	public float MGStrength;
	public float MGShakeDelay;
	public float nukeShakeDuration;
	public float nukeStrength;
	public float scoreShakeDuration;
	public float scoreStrength;
	/// <summary>
	/// Read from this object's camera at Awake and written back to Camera.main whenever a shake
	/// ends or is cancelled.
	/// </summary>
	private Vector3 originalCamPos;
	private float originalCamSize;
	private bool nuke;
	private bool arty;
	private bool rocket;
	
	private void Awake()
	{
		originalCamSize = camera.orthographicSize;
		originalCamPos = camera.transform.position; 
	}
	
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape ends any shake, clears the nuke, arty and rocket flags and restores the camera.
			StopAllCoroutines();
			nuke = arty = rocket = false;
			Camera.main.orthographicSize = originalCamSize;
			Camera.main.transform.position = originalCamPos;
		}
	}
	
	public void PlayArtyEndShake()
	{
		if (!nuke)
		{
			arty = true;
			// A stopped coroutine never reaches its own flag reset, so a rocket shake cut short
			// here must have its flag cleared.
			rocket = false;
			StopAllCoroutines();
			StartCoroutine("ArtyEndShake");
		}
	}
	public void PlayArtyStartShake()
	{
		if (!nuke)
		{
			arty = true;
			rocket = false;
			StopAllCoroutines();
			StartCoroutine("ArtyStartShake");
		}
	}
	public void PlayRocketShake()
	{
		// Rocket waits out nuke and arty shakes rather than interrupting them.
		if (!nuke && !arty)
		{
			rocket = true;
			StopAllCoroutines();
			StartCoroutine("RocketShake");
		}
	}
	public void PlayMGShake()
	{
		// MG has no flag of its own, so any other shake may replace it.
		if (!nuke && !arty && !rocket)
		{
			StopAllCoroutines();
			StartCoroutine("MGShake");
		}
	}
	
	public void PlayNukeShake()
	{
		// A nuke always starts, cancelling whatever shake was running.
		nuke = true;
		arty = rocket = false;
		StopAllCoroutines();
		StartCoroutine("NukeShake");
	}
	
	/// <summary>
	/// Runs even over a nuke and clears every flag, because the stopped shakes can't clear their
	/// own.
	/// </summary>
	public void PlayScoreShake()
	{
		nuke = arty = rocket = false;
		StopAllCoroutines();
		StartCoroutine("ScoreShake");
	}
	
	private IEnumerator ArtyEndShake()
	{
		var elapsed = 0.0f;
		while (elapsed < artyEndShakeDuration)
		{
			elapsed += Time.deltaTime;			
			var percentComplete = elapsed / artyEndShakeDuration;			
			// Example: at 87.5% complete, 4 * 0.875 - 3 = 0.5, so the damper is 0.5; below 75% it
			// stays 1.
			var damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			var x = Random.value * 2.0f - 1.0f;
			var y = Random.value * 2.0f - 1.0f;
			x *= artyEndStrength * damper;
			y *= artyEndStrength * damper;
			// Zooms in by the current strength and jitters x and y around 0 rather than around the
			// original position, keeping the original z.
			Camera.main.orthographicSize = originalCamSize - (artyEndStrength * damper);
			Camera.main.transform.position = new Vector3(x, y, originalCamPos.z);
			yield return null;
		}
		Camera.main.orthographicSize = originalCamSize;
		Camera.main.transform.position = originalCamPos;
		// Reached only if the shake finishes without being interrupted.
		arty = false;
	}
	
	private IEnumerator ArtyStartShake()
	{
		var elapsed = 0.0f;
		while (elapsed < artyStartShakeDuration)
		{
			elapsed += Time.deltaTime;			
			var percentComplete = elapsed / artyStartShakeDuration;			
			var damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			var x = Random.value * 2.0f - 1.0f;
			var y = Random.value * 2.0f - 1.0f;
			x *= artyStartStrength * damper;
			y *= artyStartStrength * damper;
			Camera.main.orthographicSize = originalCamSize - (artyStartStrength * damper);
			Camera.main.transform.position = new Vector3(x, y, originalCamPos.z);
			yield return null;
		}
		Camera.main.orthographicSize = originalCamSize;
		Camera.main.transform.position = originalCamPos;
		arty = false;
	}
	
	private IEnumerator RocketShake()
	{
		var elapsed = 0.0f;
		while (elapsed < rocketShakeDuration)
		{
			elapsed += Time.deltaTime;			
			var percentComplete = elapsed / rocketShakeDuration;			
			var damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			var x = Random.value * 2.0f - 1.0f;
			var y = Random.value * 2.0f - 1.0f;
			x *= rocketStrength * damper;
			y *= rocketStrength * damper;
			Camera.main.orthographicSize = originalCamSize - (rocketStrength * damper);
			Camera.main.transform.position = new Vector3(x, y, originalCamPos.z);
			yield return null;
		}
		Camera.main.orthographicSize = originalCamSize;
		Camera.main.transform.position = originalCamPos;
		rocket = false;
	}
	
	private IEnumerator MGShake()
	{
		var elapsed = 0.0f;
		while (elapsed < MGShakeDuration)
		{
			elapsed += Mathf.Max(Time.deltaTime, MGShakeDelay);			
			var percentComplete = elapsed / MGShakeDuration;			
			var damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			var x = Random.value * 2.0f - 1.0f;
			var y = Random.value * 2.0f - 1.0f;
			x *= MGStrength * damper;
			y *= MGStrength * damper;
			Camera.main.orthographicSize = originalCamSize - (MGStrength * damper);
			Camera.main.transform.position = new Vector3(x, y, originalCamPos.z);
			// Waits MGShakeDelay between jolts, so elapsed grows by the delay, or by a frame if longer.
			yield return new WaitForSeconds(MGShakeDelay);
		}
		Camera.main.orthographicSize = originalCamSize;
		Camera.main.transform.position = originalCamPos;
	}
	
	private IEnumerator NukeShake()
	{
		var elapsed = 0.0f;
		while (elapsed < nukeShakeDuration)
		{
			elapsed += Time.deltaTime;			
			var percentComplete = elapsed / nukeShakeDuration;			
			var damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			var x = Random.value * 2.0f - 1.0f;
			var y = Random.value * 2.0f - 1.0f;
			x *= nukeStrength * damper;
			y *= nukeStrength * damper;
			Camera.main.orthographicSize = originalCamSize - (nukeStrength * damper);
			Camera.main.transform.position = new Vector3(x, y, originalCamPos.z);
			yield return null;
		}
		Camera.main.orthographicSize = originalCamSize;
		Camera.main.transform.position = originalCamPos;
		// Clearing nuke lets arty, rocket and MG shakes start again.
		nuke = false;
	}
	
	private IEnumerator ScoreShake()
	{
		var elapsed = 0.0f;
		// step grows by 0.01 each frame, so after k frames elapsed is 0.01 * k(k-1)/2; a duration
		// of 1 ends after 15 frames whatever the frame time.
		var step = 0.0f;
		while (elapsed < scoreShakeDuration)
		{
			elapsed += step;			
			var percentComplete = elapsed / scoreShakeDuration;			
			var damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			var x = Random.value * 2.0f - 1.0f;
			var y = Random.value * 2.0f - 1.0f;
			x *= scoreStrength * damper;
			y *= scoreStrength * damper;
			Camera.main.orthographicSize = originalCamSize - (scoreStrength * damper);
			Camera.main.transform.position = new Vector3(x, y, originalCamPos.z);
			step += 0.01f;
			yield return null;
		}
		Camera.main.orthographicSize = originalCamSize;
		// Score shake sets no flag, so any other Play call can interrupt it.
		Camera.main.transform.position = originalCamPos;
	}
}
