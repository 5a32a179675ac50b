using UnityEngine;

public class SetItemObjPos : MonoBehaviour
{
    // rotation and distance from PlanetRoseGarden's center
    public float yAngle;
    public float xAngle;
    public float distance;

	// Use this for initialization
	void Start ()
    {
        // rotation axis
        Vector3 rotVec = Quaternion.Euler(0, yAngle, 0) * Vector3.left;

        // set position from PlanetRoseGarden's center
        transform.position = new Vector3(0, distance, 0);

        // set x axis rotation with user's aimed
        transform.RotateAround(Vector3.zero, rotVec, xAngle);
	}
}
