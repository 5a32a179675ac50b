/*
 * Puts the player back to its normal state after flying: upright, at the origin, raised half the
 * ground size, with the plane hidden, both flags cleared and the Fly animation at speed 1.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
    public PlayerController playerControllerObj;

    void FlyingFinished () {
        playerControllerObj.transform.rotation = Quaternion.Euler (0f, 0f, 0f);
        // For example, a groundSize of 50 places the player at height 25.
        playerControllerObj.transform.position = new Vector3(0f, GlobalInfo.groundSize/2f, 0f);


        playerControllerObj.planeObj.SetActive(false);
        playerControllerObj.isBeginFlying = false;
        playerControllerObj.isGrounding = false;
        playerControllerObj.planeAnim["Fly"].speed = 1f;
    }
}
