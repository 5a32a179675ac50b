/*
 * Marks the stage as ending when the end camera state begins and calls GameController.StageEnd
 * when it finishes.
 */
using UnityEngine;

//プレイ終了カメラ
public class PlayEndCamera : StateMachineBehaviour
{
	//アニメーションに入る前に状態を変更する
	override	public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        //全部停止状態に入る
        
		GlobalInfo.nowPlayState = PlayState.ENDING_ANIM;
	}

	//アニメーションから出る前にPlayControllerに状態を変更する
	override	public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Transform.Find with a plain name searches only the direct children of the animator's
		// object.
		Transform gameControllerTransform = animator.transform.Find("GameController");
		
		GameController gameController= gameControllerTransform.GetComponent<GameController>();
		
		//ステージ終了状態に入る
		gameController.StageEnd();
	}
}
