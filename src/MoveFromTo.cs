/*
 * Moves the object back and forth between its start and a fixed point; speed is seconds per leg,
 * so 2 takes progress from 0 to 1 in 2 seconds.
 */
using UnityEngine;

public class MoveFromTo : MonoBehaviour
{
	private Vector3 startP;
	private Vector3 endP;
	private Vector3 toP;
	private Vector3 fromP;
	float progress = 0;
	public float speed;
	
	void Start()
	{
		startP = gameObject.transform.position;
		endP = new Vector3(0f, 2.65f, -0.2f);
	}
	
	void Update()
	{
		Move();
	}
	
	void Move()
	{
		if(gameObject.transform.position == startP)
		{
			toP = endP;
			fromP = startP;
			progress = 0.0f;
		}
		if(gameObject.transform.position == endP)
		{
			fromP = endP;
			toP = startP;
			progress = 0.0f;
		}
		progress += Time.deltaTime/speed;
		
		// Lerp clamps at 1 and lands exactly on an end, so the equality checks flip direction.
		gameObject.transform.position = Vector3.Lerp(fromP, toP, progress);
	}
}
