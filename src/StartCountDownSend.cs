/*
 * On entering the count state, finds the Canvas and switches it to show only the count.
 */
using UnityEngine;

//3・2・1・送信
public class StartCountDownSend : StateMachineBehaviour
{

    //プレイ情報取得用
    CanvasController canvasController;

    override	public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        canvasController = GameObject.Find("Canvas").GetComponent<CanvasController>();
        canvasController.ShowCountOnly();
    }


}
