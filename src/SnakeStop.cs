/*
 * Sets how long a snake idles, depending on whether the Animator says it has seen the player, and
 * counts that down into SnakeRemaining each frame while PLAYING.
 */
using UnityEngine;

public class SnakeStop : StateMachineBehaviour {
    //ヘビ情報取得用
    SnakeMover snakeMover;

    //停止時間
    private float remaining;

    public Animation snakeAnimation;

    //アニメーションが始める前にプレイヤー発見の有無で停止時間を設定する
    override	public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        bool playerView = animator.GetBool("SnakeFoundPlayer");
        //スクリプト取得
		snakeMover = animator.gameObject.GetComponent<SnakeMover>();

        snakeAnimation = animator.gameObject.GetComponentInChildren<Animation>();
        snakeAnimation.clip = snakeMover.anim.idle;

        // A snake that has seen the player waits 0.2 s, and its idle clip is assigned but not
        // started.
        if (playerView)
        {
            remaining = 0.2f;
        }
        else
        {
            if (GlobalInfo.mapID == 3)
            {
                // 999999 s is over 11 days; the clip keeps its previous speed in this branch.
                remaining = 999999;
            }
            else
            {
                remaining = UnityEngine.Random.Range(2f, 4f);
                // Scales the idle clip to the pause: 2 s plays at speed 1, 4 s at speed 0.5.
                snakeAnimation["SnakeIdle"].speed = 2 / remaining;
            }
            snakeAnimation.Play();
        }
		

		//Animator内と値を同期更新する
		animator.SetFloat("SnakeRemaining", remaining);
    }

    //残り時間を減らす
    override	public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)	
	{
        if(GlobalInfo.nowPlayState != PlayState.PLAYING)
        {
            return;
        }
        remaining = remaining - Time.deltaTime;
		//Animator内と値を同期更新する
        animator.SetFloat("SnakeRemaining", remaining);

    }
}
