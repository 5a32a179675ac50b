/*
 * Runs a fox's walk state: on map 1 it picks a heading within 30 degrees, turns away from raycast
 * hits and walks at half speed for 1.5 to 3 s, publishing the time left as FoxRemaining. On map 2
 * the walk gets -1 s, so FoxRemaining is negative from the first frame and the fox does not move.
 */
using UnityEngine;

public class FoxWalk : StateMachineBehaviour {

    //キツネ情報取得用
    FoxMover foxMover;

    //移動時間
    private float remaining;

    private Vector3 moveVector;

    private Animation foxAnimation;

    //アニメーションが始める前にマップごとに移動時間と移動方向を設定する
    override	public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        //スクリプト取得
        foxMover = animator.gameObject.GetComponent<FoxMover>();

        if(GlobalInfo.mapID == 1)
        {
            // foxAnimation is fetched only in this branch, and only map 1 uses it.
            foxAnimation = animator.gameObject.GetComponentInChildren<Animation>();

            foxAnimation.clip = foxMover.anim.walk;

            remaining = UnityEngine.Random.Range(1.5f, 3f);
            moveVector = Vector3.Cross(foxMover.transform.position, foxMover.transform.forward);
            //現在向きで30°の幅の
            Move.TurnMove(foxMover.transform, 0, 30, moveVector);
            //8回内で
            for (int i =  0;i <8; i++)
            {
                // Same scan as in FoxJump: up to eight 45-degree turns while a 30-unit ray ahead
                // hits something.
                Ray ray = new Ray(foxMover.transform.position, foxMover.transform.forward);
                RaycastHit raycastHit;
                if (Physics.Raycast(ray, out raycastHit, 30))
                {
                    //45度回転する
                    foxMover.transform.RotateAround(foxMover.transform.position, foxMover.transform.position, 45);
                }
                else
                {
                    break;
                }
            }
            // Recomputed after the turns so the walk follows the final facing.
            moveVector = Vector3.Cross(foxMover.transform.position, foxMover.transform.forward);
            foxAnimation.Play();

        }else if (GlobalInfo.mapID == 2)
        {
            // -1 puts the walk past its end at once; map IDs other than 1 and 2 keep the previous
            // entry's value.
            remaining = -1;
        }

		//Animator内と値を同期更新する
		animator.SetFloat("FoxRemaining", remaining);
    }

    //残り時間を減らす
    override	public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)	
	{
        if(GlobalInfo.nowPlayState != PlayState.PLAYING && GlobalInfo.nowPlayState != PlayState.INTRO_COUNTDOWN)
		{
			return;
		}
		remaining = remaining - Time.deltaTime;
		//Animator内と値を同期更新する
        animator.SetFloat("FoxRemaining", remaining);
        
        if (GlobalInfo.mapID == 1)
        {
            // Half of moveSpeed, so each frame's step is half of what FoxJump uses.
            Move.RunMove(foxMover.transform, Vector3.zero, moveVector,
            foxMover.moveSpeed * Time.deltaTime / 2);
        }else if (GlobalInfo.mapID == 2)
        {
            
        }
		
    }
}
