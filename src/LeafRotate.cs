/*
 * Moves a leaf by spinning it in place or orbiting it around the world origin. Start picks a
 * random speed, direction and orbit axis. Update does nothing while paused or when the leaf is
 * farther than half groundSize from the player.
 */
using UnityEngine;

public class LeafRotate : MonoBehaviour
{
    public float minRotateSpeed;
    public float maxRotateSpeed;
    public float rotateSpeedFix;
    public Transform playerTransform;
    public bool isMove;
    public Vector3 rotateVt;

    void Start()
    {
        rotateSpeedFix = Random.Range(minRotateSpeed, maxRotateSpeed);
        // Random.Range(0, 2) returns 0 or 1, so the spin direction is a coin flip.
        rotateSpeedFix = Random.Range(0, 2) == 0 ? rotateSpeedFix : -rotateSpeedFix;
        rotateVt = new Vector3(Random.Range(0f,1),Random.Range(0f,1),Random.Range(0f,1));
        CapsuleCollider capsuleCollider = GetComponent<CapsuleCollider>();
        capsuleCollider.radius = capsuleCollider.radius * transform.localScale.x;
    }

    void Update()
    {
        if(GlobalInfo.nowPlayState == PlayState.PAUSE){
            return;
        }
        if(Vector3.Distance(transform.position, playerTransform.position) > (GlobalInfo.groundSize/2f)){
            return;
        }
        if(!isMove){
            // The axis passes through the leaf along its direction from the origin, so the leaf
            // spins about its own outward axis.
            transform.RotateAround(transform.position, transform.position, rotateSpeedFix * Time.deltaTime);
        }else{
            transform.RotateAround(Vector3.zero, rotateVt,Time.deltaTime * GlobalInfo.mapLv * 0.5f);
            // The axis flips within (1200/groundSize + 7) degrees of the plane perpendicular to
            // Vector3.left; with groundSize 100 that band is 19 degrees.
            if(Mathf.Abs(90-Vector3.Angle(Vector3.left, transform.position)) < (1200f/GlobalInfo.groundSize)+7){
                rotateVt = -rotateVt;
            }
        }
    }
    
    void OnTriggerEnter(Collider collider)
    {
        switch (collider.tag)
        {
            case "CutTree":
            case "Leaf":
            rotateVt = -rotateVt;
            break;
            default:
            break;
        }
    }
}
