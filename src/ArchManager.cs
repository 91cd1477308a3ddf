/*
 * Runs on a checkpoint arch. When something enters its trigger, it scores a point and searches for
 * a spot on fairly level ground a random distance away. It then spawns the next Checkpoint there
 * with a random heading and adds timer time based on the distance. When HBBack.barDisplay is high
 * enough it also drops a HealShield near the new arch. Meanwhile the old arch loses its children
 * and colliders, sinks and destroys itself, and collisions with it play a crash sound chosen by
 * impact speed.
 */
using UnityEngine;
using System.Collections;

public class ArchManager : MonoBehaviour
{
	public float minSpawnRadius; 
	public float maxSpawnRadius;
	public float boundsThreshold;
	public float maxArchYOffset;
	public float minShieldSpawnRadius; 
	public float maxShieldSpawnRadius;
	public float shieldSpawnThreshold; 
	public float shieldYOffset;
	/// <summary>
	/// Reset to the car's current position whenever any arch wakes.
	/// </summary>
	[HideInInspector]public static Vector3 checkpointPosition;

	private SoundController SC;
	private GameObject car;
	private GameObject newArch;
	private float distanceToNext;
	
	private void Awake()
	{
		car = GameObject.FindGameObjectWithTag("Car");
		SC = car.GetComponent<SoundController>();
		checkpointPosition = car.transform.position;
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		// Impacts faster than 4 along z pick the high-speed clip; each clip starts only if it is
		// not already playing, so repeated hits don't restart it.
		if (Mathf.Abs (collision.relativeVelocity.z) > 4)
		{
			if(!SC.crashHiSpeedSource.isPlaying)
			{													
				SC.crashHiSpeedSource.Play();
			}
		}
		else
		{
			if(!SC.crashLowSpeedSource.isPlaying)
			{													
				SC.crashLowSpeedSource.Play();
			}
		}
	}
	
	private void AddTime()
	{	
		// Example: arches 200 apart add 200 * 0.05 + 2 = 12 seconds. Needs newArch, so it can only
		// run after the spawn.
		distanceToNext = Vector3.Distance(transform.position, newArch.transform.position);
		TimerScript.timeLeft += distanceToNext * 0.05f + 2;
	}
	
	private IEnumerator OnTriggerEnter(Collider other)
	{
		ScoreScript.scoreCount++;
		
		float rotationAngle = Random.Range (0f, 360f);
		Vector3 newPosition = new Vector3();
		
		var hit = false;
		bool inBounds = false;
		// Retries until the last ground probe hits and the averaged height gap is within
		// maxArchYOffset.
		while(!hit)
		{
			inBounds = false;
			// Picks a random XZ direction and a distance between minSpawnRadius and
			// maxSpawnRadius, repeating until the point lies between boundsThreshold and 1000
			// minus boundsThreshold on both x and z.
			while (!inBounds)
			{
				var offset = new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f));
				offset.Normalize();
				float spawnRadius = Random.Range (minSpawnRadius, maxSpawnRadius);
				offset *= spawnRadius;
				
				// Starts high above the map so the downward ray can reach the ground below.
				newPosition = new Vector3(transform.position.x + offset.x, 10000, transform.position.z + offset.z);
				
				if (newPosition.x > boundsThreshold && newPosition.x < 1000 - boundsThreshold && newPosition.z > boundsThreshold && newPosition.z < 1000 - boundsThreshold)
				{
					inBounds = true;
				}
			}
			
			RaycastHit hitInfo;
			hit = Physics.Raycast(newPosition, -Vector3.up, out hitInfo);
			newPosition.y = hitInfo.point.y;
			
			// Probes the ground 15 units ahead of and behind the centre along the arch's facing,
			// summing how far each lies from the centre's height.
			float messSum = 0;
			Vector3 archVector = Quaternion.Euler(0, rotationAngle, 0) * Vector3.forward;
			Vector3 archPoint = new Vector3(newPosition.x, 10000, newPosition.z);
			archPoint += 15 * archVector;
			
			hit = Physics.Raycast(archPoint, -Vector3.up, out hitInfo);
			messSum += Mathf.Abs(newPosition.y - hitInfo.point.y);
			
			archPoint -= 30 * archVector;
			hit = Physics.Raycast(archPoint, -Vector3.up, out hitInfo);
			messSum += Mathf.Abs(newPosition.y - hitInfo.point.y);
			
			// Example: side gaps of 1 and 3 give 2; the arch is lowered by 2 if that is within
			// maxArchYOffset, otherwise the spot is rejected.
			float archYOffset = messSum / 2;
			if (archYOffset > maxArchYOffset)
			{
				hit = false;
			}
			else
			{
				newPosition.y -= archYOffset;
			}
		}
		
		newArch = Instantiate(Resources.Load("Checkpoint"), newPosition, Quaternion.identity) as GameObject;
		
		// With the tag cleared, a lookup by the Arch tag, as in CompassManager, no longer matches
		// this object.
		tag = "Untagged";
		newArch.transform.eulerAngles = new Vector3(0, rotationAngle, 0);
		AddTime();
		StartCoroutine("ArchFadeCR");

		// The shield goes in a ring between minShieldSpawnRadius and maxShieldSpawnRadius around
		// the new arch, shieldYOffset above the ground below.
		if (HBBack.barDisplay >= shieldSpawnThreshold)
		{
			Vector3 shieldPosition = new Vector3();

			var offset = new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f));
			offset.Normalize();
			float spawnRadius = Random.Range (minShieldSpawnRadius, maxShieldSpawnRadius);
			offset *= spawnRadius;
			shieldPosition = new Vector3(newPosition.x + offset.x, 10000, newPosition.z + offset.z);
			
			RaycastHit shieldHitInfo;
			Physics.Raycast(shieldPosition, -Vector3.up, out shieldHitInfo);
			shieldPosition.y = shieldHitInfo.point.y + shieldYOffset;
			
			Instantiate(Resources.Load("HealShield"), shieldPosition, Quaternion.identity);
		}

		yield return null;
	}

	private IEnumerator ArchFadeCR()
	{
		var subPosition = transform.localPosition;
		subPosition.y = -26;

		// GetComponentsInChildren includes this object, and IsChildOf is true for it, so only
		// descendants are destroyed.
		Transform[] allTransforms = gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform child in allTransforms)
		{
			if (!gameObject.transform.IsChildOf(child))
			{
				Destroy(child.gameObject);
			}
		}
		// Removing the colliders keeps a second entry from spawning another checkpoint while the
		// arch sinks.
		foreach (Component c in GetComponents<Collider>())
		{
			Destroy(c);
		}
		// Sinks at 0.1 * 70 = 7 units per second to a local height of -26, then removes the arch.
		while (transform.localPosition.y > subPosition.y)
		{
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, subPosition, 0.1f * Time.deltaTime * 70);
			yield return null;
		}
		Destroy(gameObject);
	}
}
