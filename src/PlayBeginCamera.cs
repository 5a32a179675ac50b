/*
 * On entering the opening camera state, hides all canvas UI, sets PlayerState to -1 and sets
 * INTRO_FLY.
 */
using UnityEngine;

public class PlayBeginCamera : StateMachineBehaviour
{
    CanvasController canvasController;


	//アニメーションが始める前にスクリプトを取得して、状態を変更する
	override	public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		//スクリプト取得
        canvasController = GameObject.Find("Canvas").GetComponent<CanvasController>();

        //Canvas待機状態に入る
        canvasController.HideAll();

        //カウントダウン再生準備状態
        GlobalInfo.nowPlayState = PlayState.INTRO_FLY;

		//Animator遷移値設定
		animator.SetInteger("PlayerState", -1);
		
    }
}
