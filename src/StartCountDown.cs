/*
 * Drives the start countdown. On entry it sets the player to idle and the play state to
 * INTRO_COUNTDOWN, and each update fills GlobalInfo.timeCount in step with the countdown animation
 * and refreshes its display. On exit it sets the full time, shows the play UI for the current map,
 * sets the camera's PlayerState to 0 and switches to PLAYING.
 */
using UnityEngine;
//カウントダウンの時のスクリプト
public class StartCountDown : StateMachineBehaviour
{
	//プレイ情報取得用
	CanvasController canvasController;
    GameController gameController;

	//アニメーションが始める前にスクリプトを取得して、状態を変更する
	override	public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		//スクリプト取得
        gameController = GameObject.Find("GameController").GetComponent<GameController>();
		canvasController = GameObject.Find("Canvas").GetComponent<CanvasController>();

        //プレイヤーを待機状態で入る
        PlayerController pController =  gameController.playerTransform.GetChild(0).GetComponent<PlayerController>();
        pController.SetIdleAnim();
         //プレイカウントダウン状態
        GlobalInfo.nowPlayState = PlayState.INTRO_COUNTDOWN;
		
    }
    
    //カウント中の経過時間を設定して、ui更新する
    override    public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // normalizedTime starts at 0 for layer 0's current state and passes 1 after one full play,
        // hence the clamp; maxTimeCount 60 at 0.5 shows 30.
        float currentTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
        //経過時間を1以下に制限する
        if (currentTime > 1)
        {
            currentTime = 1;
        }
        //最大時間をカウントダウン中の経過時間分を設定する
        GlobalInfo.timeCount = gameController.maxTimeCount * currentTime;
        //uiを更新
        gameController.OutTimeCount();
    }

    override	public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        // Sets the exact maximum, since the last update may have run before normalizedTime reached
        // 1.
        GlobalInfo.timeCount = gameController.maxTimeCount;
        gameController.OutTimeCount();

        //canvasControllerを表示させる
        canvasController.ShowPlayingObjs(GlobalInfo.mapID);

		//プレイ状態に入る
		CameraController cameraController= GameObject.Find("Main Camera").GetComponent<CameraController>();
		Animator cameraAnimator= cameraController.GetComponent<Animator>();
		
		cameraAnimator.SetInteger("PlayerState", 0);

        //プレイ中状態に入る
        GlobalInfo.nowPlayState = PlayState.PLAYING;
    }

	

}
