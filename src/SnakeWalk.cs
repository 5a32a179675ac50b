/*
 * Walks a snake for a random 2 to 4 s. On entry it turns up to 30 degrees from its facing, steers
 * away from anything a 30-unit ray hits and plays the walk clip; each update while PLAYING counts
 * SnakeRemaining down and moves at half moveSpeed.
 */
using UnityEngine;

public class SnakeWalk : StateMachineBehaviour
{
    //ヘビ情報取得用
    SnakeMover snakeMover;

    //移動時間
    private float remaining;

    //移動方向
    private Vector3 moveVector;

    private Animation snakeAnimation;
    //アニメーションが始める前に移動時間と移動方向を設定する
    override	public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		//スクリプト取得
        snakeMover = animator.gameObject.GetComponent<SnakeMover>();
        
        snakeAnimation = animator.gameObject.GetComponentInChildren<Animation>();

        snakeAnimation.clip = snakeMover.anim.walk;
		
		remaining = UnityEngine.Random.Range(2f, 4f);
		//Animator内と値を同期更新する
		animator.SetFloat("SnakeRemaining", remaining);
		
		//発送位置から現在の向きを変えない
        moveVector = Vector3.Cross(snakeMover.transform.position, snakeMover.transform.forward);
        //現在向きで30°の幅の
        Move.TurnMove(snakeMover.transform, 0, 30, moveVector);

        //8回内で
        for (int i = 0; i < 8; i++)
        {
            // Eight 45-degree turns make a full circle, so if every direction is blocked the snake
            // ends back at its facing from before the scan.
            Ray ray = new Ray(snakeMover.transform.position, snakeMover.transform.forward);
            RaycastHit raycastHit;
            if (Physics.Raycast(ray, out raycastHit, 30))
            {
                //45度回転する
                snakeMover.transform.RotateAround(snakeMover.transform.position, snakeMover.transform.position, 45);
            }
            else
            {
                break;
            }
        }
        // Taken from the facing after the scan so the walk heads into the clear direction.
        moveVector = Vector3.Cross(snakeMover.transform.position, snakeMover.transform.forward);
        snakeAnimation.Play();
    }

    //残り時間を減らす
    override	public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)	
	{
        if(GlobalInfo.nowPlayState != PlayState.PLAYING)
        {
            return;
        }
        // Runs only while PLAYING, so the walk time does not run out during the countdown.
        remaining = remaining - Time.deltaTime;
        //Animator内と値を同期更新する
        animator.SetFloat("SnakeRemaining", remaining);
		//Walk方向へ移動する
		Move.RunMove(snakeMover.transform, Vector3.zero, moveVector,
	    snakeMover.moveSpeed / 2 * Time.deltaTime);
    }


}
