/*
 * Destroys the shooting star's object as soon as its final animation state is entered.
 */
using UnityEngine;
//流れ星終了時のスクリプト
public class ShootingStarEnd : StateMachineBehaviour 
{
	//アニメーションに入る前にオブジェクトを削除する
	override	public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if(animator.gameObject != null)
		{
			Destroy(animator.gameObject);
		}			
    }
}
