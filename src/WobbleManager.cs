/*
 * On each mouse release over the object, scales it in straight steps to 90%, 110%, 95% and 105% of
 * its starting scale and back, each leg slower than the last.
 */
using UnityEngine;
using System.Collections;

public class WobbleManager : MonoBehaviour {
	
	public float shakeDurationFrames;
	public float shakeStrength;
	Vector3 origSize;

	// Use this for initialization
	void Start () {
		origSize = transform.localScale;
	}
	
	void OnMouseUp () {
		// Stopping first lets a click mid-wobble restart from the current scale instead of two
		// wobbles fighting over it.
		StopCoroutine("Wobble");
		StartCoroutine("Wobble");
	}
	
	IEnumerator Wobble (){
		Vector3 target1 = origSize*0.9f;
		Vector3 target2 = origSize*1.1f;
		Vector3 target3 = origSize*0.95f;
		Vector3 target4 = origSize*1.05f;
		Vector3 target5 = origSize;
		
		while(transform.localScale != target1){
			// Each frame moves at most origSize.x times deltaTime times 10, about 0.17 for x of 1
			// at 60 frames a second; MoveTowards lands exactly on the target within one step,
			// ending the loop.
			transform.localScale = Vector3.MoveTowards(transform.localScale, target1, origSize.x * Time.deltaTime * 100 * 0.1f);
			yield return null;
		}
		while(transform.localScale != target2){
			transform.localScale = Vector3.MoveTowards(transform.localScale, target2, origSize.x * Time.deltaTime * 100 * 0.1f);
			yield return null;
		}
		while(transform.localScale != target3){
			transform.localScale = Vector3.MoveTowards(transform.localScale, target3, origSize.x * Time.deltaTime * 100 * 0.07f);
			yield return null;
		}
		while(transform.localScale != target4){
			transform.localScale = Vector3.MoveTowards(transform.localScale, target4, origSize.x * Time.deltaTime * 100 * 0.07f);
			yield return null;
		}
		while(transform.localScale != target5){
			transform.localScale = Vector3.MoveTowards(transform.localScale, target5, origSize.x * Time.deltaTime * 100 * 0.05f);
			yield return null;
		}
		
		transform.localScale = origSize;
	}
}
