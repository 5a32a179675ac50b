/*
 * Spins its object about local negative X at rotateSpeed degrees per second.
 */
using UnityEngine;

public class SelfRotate : MonoBehaviour {

	public float rotateSpeed;

	void Update () {
		transform.Rotate (Vector3.left, rotateSpeed * Time.deltaTime);
	}
}
