/*
 * Each playing frame, measures the distance to the player, switches the child "pointer" layer, and
 * drives the animator's SnakeFoundPlayer flag with two thresholds; Start rescales speed to the
 * stage's ground size.
 */
using UnityEngine;

public class SnakeMover : MonoBehaviour
{
    public Transform playerTransform; // 추적 대상(플레이어)의 Transform
    public float moveSpeed; // 이동 속도
    public float farDistance;
    public float showDistance;
    public SnakeAnim anim;

    private Animator animator;

    void Start()
    {
        // 컴포넌트 캐싱
        animator = gameObject.GetComponent<Animator>();
        float gs = StageList.Instance.GetGroundSize(GlobalInfo.mapID, GlobalInfo.mapLv);
        // Speed scales inversely with ground size: gs 100 halves it, and gs 25 doubles it.
        moveSpeed = moveSpeed * (50f/gs);
    }

    void Update()
    {
        if (GlobalInfo.nowPlayState != PlayState.PLAYING || GlobalInfo.mapID == 3)
        {
            return;
        }

        float distance = Vector3.Distance(playerTransform.position, transform.position);

        GameObject pointer = transform.Find("pointer").gameObject;

        if (distance < GlobalInfo.groundSize/2f)
        {
            pointer.layer = 9;
        }
        else
        {
            pointer.layer = 0;
        }

        // The flag turns on when closer than showDistance, turns off only beyond farDistance, and
        // stays unchanged at distances in between.
        if (!animator.GetBool("SnakeFoundPlayer"))
        {
            if (distance < showDistance)
            {
                animator.SetBool("SnakeFoundPlayer", true);
            }
        }
        else // 이미 탐지된 상태일 때
        {
            if (distance > farDistance)
            {
                animator.SetBool("SnakeFoundPlayer", false);
            }
        }
    }
}
