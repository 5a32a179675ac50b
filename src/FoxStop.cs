/*
 * Sets how long a fox idles and counts it down into the Animator's FoxRemaining float each frame,
 * pausing outside PLAYING and INTRO_COUNTDOWN.
 */
using UnityEngine;

public class FoxStop : StateMachineBehaviour {

    //キツネ情報取得用
    FoxMover foxMover;

    //停止時間
    private float remaining;

    public Animation foxAnimation;


    //アニメーションが始める前にマップとプレイヤー発見の有無で停止時間を設定する
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        bool playerView = animator.GetBool("FoxFoundPlayer");
        //スクリプト取得
        foxMover = animator.gameObject.GetComponent<FoxMover>();
        foxAnimation = animator.gameObject.GetComponentInChildren<Animation>();

        foxAnimation.clip = foxMover.anim.idle;
        foxAnimation.Play();

        // A fox that has seen the player pauses briefly (0.2 s on map 1, 1.5 s on map 2),
        // otherwise 3 to 6 s; map IDs other than 1 to 3 keep remaining from the previous entry.
        if (GlobalInfo.mapID == 1)
        {
            if (playerView)
            {
                remaining = 0.2f;
            }
            else
            {
                remaining = UnityEngine.Random.Range(3f, 6f);
            }

        }
        else if (GlobalInfo.mapID == 2)
        {
            if (playerView)
            {
                remaining = 1.5f;
            }
            else
            {
                remaining = UnityEngine.Random.Range(3f, 6f);
            }
        }
        else if (GlobalInfo.mapID == 3)
        {
            // 100000 s keeps FoxRemaining positive for over 27 hours of play.
            remaining = 100000;
        }

        //Animator内と値を同期更新する
        animator.SetFloat("FoxRemaining", remaining);
    }

    //残り時間を減らす
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(GlobalInfo.nowPlayState != PlayState.PLAYING && GlobalInfo.nowPlayState != PlayState.INTRO_COUNTDOWN)
        {
            return;
        }
        // remaining keeps falling below zero while the state lasts; nothing here clamps it.
        remaining = remaining - Time.deltaTime;
        //Animator内と値を同期更新する
        animator.SetFloat("FoxRemaining", remaining);

    }
}
