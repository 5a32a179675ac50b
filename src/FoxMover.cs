/*
 * FoxAnim groups the fox's animation clips. FoxMover scales its speed to the stage's ground size.
 * During the countdown and during play, each frame it sets the animator's FoxFoundPlayer flag from
 * the distance to the player and changes the layer of the child object named "pointer".
 */
using UnityEngine;

[System.Serializable]
public class FoxAnim {
    public AnimationClip idle;
    public AnimationClip walk;
    public AnimationClip jump;
}

public class FoxMover : MonoBehaviour {
    public Transform playerTransform;
    public float moveSpeed;
    public float showDistance;
    public float farDistance;
    public FoxAnim anim;

    private Animator animator;

    // Start is called before the first frame update
    void Start() {
        animator = gameObject.GetComponent<Animator>();
        float size = StageList.Instance.GetGroundSize(GlobalInfo.mapID, GlobalInfo.mapLv);
        // Speed is scaled inversely to ground size against a base of 50: a ground of 100 halves
        // it, and a ground of 25 doubles it.
        moveSpeed = moveSpeed * (50f / size);

        // On map 3, the detection range is fixed at 20 and the speed is halved again.
        if (GlobalInfo.mapID == 3) {
            showDistance = 20f;
            moveSpeed = moveSpeed / 2f;
        }
    }

    // Update is called once per frame
    void Update() {
        // The fox only reacts during the countdown and play.
        if (GlobalInfo.nowPlayState != PlayState.PLAYING &&
            GlobalInfo.nowPlayState != PlayState.INTRO_COUNTDOWN) {
            return;
        }

        float distance = Vector3.Distance(playerTransform.position, transform.position);
        GameObject pointer = transform.Find("pointer").gameObject;
        // A child named "pointer" must exist. Within half the ground size it goes to layer 9, and
        // otherwise to layer 0.
        if (distance < GlobalInfo.groundSize/2f) {
            pointer.layer = 9; //MiniMapOnly;
        } else {
            pointer.layer = 0; //Default;
        }

        bool isFoundPlayer = animator.GetBool("FoxFoundPlayer");
        float limitDistance = 0f;
        // Two thresholds keep the state from flickering: with showDistance 10 and farDistance 30,
        // the fox notices the player under 10 and loses it only beyond 30.
        if (isFoundPlayer) {
            limitDistance = farDistance;
        } else {
            limitDistance = showDistance;
        }
        if (!isFoundPlayer && distance < limitDistance) {
            animator.SetBool("FoxFoundPlayer", true);
        } else if (isFoundPlayer && distance > limitDistance) {
            animator.SetBool("FoxFoundPlayer", false);
        }
    }
}
