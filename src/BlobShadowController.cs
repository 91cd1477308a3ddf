using UnityEngine;

public class BlobShadowController : MonoBehaviour {
	
	private Transform mTransform;
	
	// Use this for initialization
	void Start () {
		mTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		mTransform.position = mTransform.parent.position + 
			Vector3.up*8.246965f;
		
		// Faces straight down while keeping the parent's heading.
		mTransform.rotation = Quaternion.LookRotation(-Vector3.up,mTransform.parent.forward);
	}
}
