/*
 * Moves the player either along an orbit stepped by Move.RunMove or, once goToCamera is set, in a
 * flight towards flyTargetTransform that ends in a black fade and a load of the GamePlay scene.
 * doPlayerStop halts both every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainPlayerCtrl : MonoBehaviour
{
    // Move
    public float playerSpeed;
    public Transform baseTransform;

    // Fly
    public bool goToCamera;
    public Transform flyTargetTransform;
    public float rotSpeed;

    // Load GamePlay Scene
    public Image fadeImg;

    public bool doPlayerStop;
    public Transform destTr;

    private Vector3 aroundVector;

    private bool isFadeOut;
    private float fades;

    // Use this for initialization
    void Start ()
    {
        isFadeOut = false;
        doPlayerStop = false;
        // Speed grows by one per character level, e.g. level 3 gives 8.
        playerSpeed = 5f + GlobalInfo.charLv;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (doPlayerStop)
        {
            return;
        }

	    if (goToCamera)
        {
            if (isFadeOut)
            {
                fades += Time.deltaTime * 4;

                // fades rises by 4 per second, so this fires about half a second after the fade
                // starts; the overlay is already fully opaque once fades passes 1.
                if (fades > 2)
                {
                    // load GamePlay scene
                    SceneManager.LoadScene("GamePlay");
                    return;
                }

                fadeImg.color = new Color(0f, 0f, 0f, fades);
            }

            // rotate to player to camera
            Vector3 targetDir = transform.position - flyTargetTransform.position;
            // The look direction points away from the target, so the negative-z translation below
            // carries the player towards it.
            Quaternion targetRot = Quaternion.LookRotation(targetDir);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, rotSpeed * 3 * Time.deltaTime);

            // player move forward
            transform.Translate(new Vector3(0f, 0f, -70 * Time.deltaTime));

            if (!isFadeOut && Vector3.Distance(transform.position, flyTargetTransform.position) < 15)
            {
                fades = 0f;
                isFadeOut = true;
            }
        }
        else
        {
            // The axis is perpendicular to both the destination and player positions.
            aroundVector = -Vector3.Cross(destTr.position, transform.position);
            Move.RunMove(transform, baseTransform.position, aroundVector, playerSpeed * Time.deltaTime * 5);
        }
	}
}
