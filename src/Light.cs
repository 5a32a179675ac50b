/*
 * Sets a random Animator speed of 0.5 to 1.0 each time this state is entered.
 */
using UnityEngine;

public class Light : StateMachineBehaviour 
{
	//アニメーションが始める前に初期化する
	override	public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.speed = Random.Range(0.5F,1.0F);
	}
	
}
