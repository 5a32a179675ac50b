using UnityEngine;

public class AutoRotate : MonoBehaviour {
	public Animation anim;

	public float rotateSpeed;
	public float animSpeed;

	// Use this for initialization
	void Start () {
		if (anim != null) {
			anim ["Basic"].speed = animSpeed;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// This is scaled by frame time, so rotateSpeed is in degrees per second about the local up
		// axis.
		transform.Rotate (Vector3.up, rotateSpeed * Time.deltaTime);
	}
}
