using UnityEngine;

public class PlanetRotation : MonoBehaviour
{
	// Rotation
	public Transform baseTransform;
	public float rotateSpeed;

	private Transform mainCameraTransform;
	private Transform lightTransform;
	
	private Vector3 aroundVector;

	// Set fixed rotation axis;
	void Start ()
	{
		aroundVector = Vector3.up; // Planet Rotate Vector
		lightTransform = transform.Find("Light"); // Light
		// Requires an object named "Main Camera" in the scene, or this line throws.
		mainCameraTransform = GameObject.Find("Main Camera").transform; // MainCamera
	}

	// Update is called once per frame
	void Update ()
    {
        // Rotation
        if (rotateSpeed > 0f)
        {
            transform.RotateAround(baseTransform.position, aroundVector, rotateSpeed * Time.deltaTime);
        }

        // Light Setting
        if (lightTransform != null)
        {
            // Aims the light at the camera position mirrored through the world origin, recomputed
            // every frame so it follows the camera.
            lightTransform.LookAt(-mainCameraTransform.position);
        }
    }
}
