/*
 * Runs a snake's chase: on entry it sets a 0.5 s run, plays the run clip and turns toward the
 * player, first with a small random turn and then by the exact signed angle. Each update while
 * PLAYING counts down SnakeRemaining, turns toward the player again and moves at full moveSpeed
 * along the refreshed moveVector. Unlike the fox states, it also stops during INTRO_COUNTDOWN.
 */
using UnityEngine;

public class SnakeRun : StateMachineBehaviour {

    //ヘビ情報取得用
    SnakeMover snakeMover;

    //移動時間
    private float remaining;

    //移動方向
    private Vector3 moveVector;

    public Animation snakeAnimation;

    //アニメーションが始める前に変数を初期化する
    override	public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		//スクリプト取得
		snakeMover = animator.gameObject.GetComponent<SnakeMover>();

		remaining = 0.5f;

        snakeAnimation = animator.gameObject.GetComponentInChildren<Animation>();
        snakeAnimation.clip = snakeMover.anim.run;
        snakeAnimation.Play();

        //プレイヤーの方向をへびの移動方向にセットする
        moveVector = Vector3.Cross(snakeMover.transform.position, snakeMover.playerTransform.position);
        //へびの向きをプレイヤーの位置を向ける
        //runはゆっくり向き移動方向を更新する（動物らしく動く）
        Move.TurnMove(snakeMover.transform, 0, 10, moveVector);

        // Angle still left between facing and player after the rough turn. It is negated when the
        // player has negative local x, as in OnStateUpdate.
        float angle = Vector3.Angle(snakeMover.transform.forward, snakeMover.playerTransform.position - snakeMover.transform.position);
        if(snakeMover.transform.InverseTransformPoint(snakeMover.playerTransform.position).x < 0)
        {
            angle = -angle;
        }
        // Rotating by the signed leftover angle after the rough TurnMove aims the snake straight
        // at the player.
        snakeMover.transform.RotateAround(snakeMover.transform.position, snakeMover.transform.position , angle);
        // Rebuilt from the new facing; OnStateUpdate compares it with the player vector on the
        // next frame.
        moveVector = Vector3.Cross(snakeMover.transform.position, snakeMover.transform.forward);
        //アニメーターのStateにも値を設定する
        animator.SetFloat("SnakeRemaining", remaining);
    }
    
    /// <summary>
    /// Steers every frame, so the snake keeps tracking a moving player through the whole run.
    /// </summary>
    override	public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)	
	{
        if(GlobalInfo.nowPlayState != PlayState.PLAYING)
        {
            return;
        }
        //残り時間を減らす
        remaining = remaining - Time.deltaTime;
        //アニメーターのStateにも値を設定する
        animator.SetFloat("SnakeRemaining", remaining);
        //プレイヤーの方向を計算する
        //プレイヤーの位置を方向変更したら、飛行方向がプレイヤーに向いたかを確認する
        Vector3 playerWayVector = Vector3.Cross(snakeMover.transform.position, snakeMover.playerTransform.position);
        // Unsigned angle between the two cross-product vectors, given a sign below by which side
        // of the snake the player is on.
        float  turn = Vector3.Angle(moveVector, playerWayVector);

        if (snakeMover.transform.InverseTransformPoint(snakeMover.playerTransform.position).x < 0)
        {
            turn = -turn;
        }

        snakeMover.transform.RotateAround(snakeMover.transform.position, snakeMover.transform.position, turn);
        // Refreshing moveVector after each rotation keeps the next comparison based on the current
        // facing.
        moveVector = Vector3.Cross(snakeMover.transform.position, snakeMover.transform.forward);

        //Run方向へ移動する
        Move.RunMove(snakeMover.transform, Vector3.zero, moveVector,
        snakeMover.moveSpeed * Time.deltaTime);
    }
}
