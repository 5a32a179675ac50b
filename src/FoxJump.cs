/*
 * Drives a fox's hop state. On entry it picks a heading, sets a per-map wait and plays the jump
 * clip. Each update then moves the fox along moveVector while the clip plays; once the clip stops,
 * it waits out waitingTime before choosing a new heading and hopping again. On map 1 the heading
 * is a random turn rotated away from raycast hits. On map 2, findDestination and searchDes pick a
 * CutTree or Leaf object, the fox turns to it and the clip speed is scaled by the distance.
 */
using UnityEngine;

public class FoxJump : StateMachineBehaviour {
    //キツネ情報取得用
    FoxMover foxMover;

    /// <summary>
    /// Direction handed to Move.RunMove; on map 2 it is set to Vector3.zero when no target was
    /// found, which stops the next hop from starting.
    /// </summary>
    Vector3 moveVector;
    //進行方向から得た飛行物までの距離
    float minDistance;
    //進行方向から得た飛行物までの角度
    float minMoveAngle;
    //次の瞬間移動方向は左か右か
    bool isLeft;
    
    //マップレベルによって跳ぶまでの待ち時間を変更する
    private float waitingTime;

    public Animation foxAnimation;

    //アニメーションが始める前に飛び跳ねる時の値を初期化する
    override	public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        foxMover = animator.gameObject.GetComponent<FoxMover>();
        foxAnimation = animator.gameObject.GetComponentInChildren<Animation>();
        // On map 3 the method returns right after fetching components, so heading, wait time and
        // clip keep the values they had before.
        if(GlobalInfo.mapID == 3)
        {
            return;
        }
        turnMove();
        setWaitTime();
        foxAnimation.clip = foxMover.anim.jump;
        foxAnimation.Play();
    }
    private void setWaitTime()
    {
        switch (GlobalInfo.mapID)
        {
            //森
            case 1:
                // Higher map levels shorten the pause: level 3 gives 1.1 - 0.3 = 0.8 s, and level
                // 12 gives -0.1, so OnStateUpdate hops again without waiting.
                waitingTime = 1.1F - GlobalInfo.mapLv * 0.1F;
                break;
            //湖
            case 2:
                // Map 2 waits longer and drops 0.3 s per level, e.g. level 5 gives 4 - 1.5 = 2.5
                // s.
                waitingTime = 4f - GlobalInfo.mapLv * 0.3F;
                break;
			default:
				waitingTime = 1.0F;
				break;
        }
    }
    //アニメーションが更新進行途中の時
    override	public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)	
	{
        // Outside PLAYING and INTRO_COUNTDOWN the fox freezes, with no countdown, turn or
        // movement.
        if(GlobalInfo.nowPlayState != PlayState.PLAYING && GlobalInfo.nowPlayState != PlayState.INTRO_COUNTDOWN)
        {
            return;
        }
        //ジャンプ中アニメーションが止まったら飛び跳ねて飛行方向を更新する
        //待つ時間ある
        if (!foxAnimation.isPlaying)
        {
            // The wait only counts down while the jump clip is stopped, so the pause comes after
            // each hop, not during it.
            if (waitingTime > 0)
            {
                waitingTime = waitingTime - Time.deltaTime;
                return;
            }

            turnMove();
            // A zero vector means no map-2 target was found; the clip is not restarted and, since
            // waitingTime is spent, turnMove is retried on following frames.
            if(moveVector != Vector3.zero)
            {
	            foxAnimation.Play();
                setWaitTime();
            }
        }
        else
        {
	        //飛び跳ね
	        Move.RunMove(foxMover.transform, Vector3.zero, moveVector,
	        foxMover.moveSpeed * Time.deltaTime);
        }
    }
	//飛行方向を求め、向きを変更する
    void turnMove()
    {
        if (GlobalInfo.mapID == 1)
        {
            moveVector = Vector3.Cross(foxMover.playerTransform.position, foxMover.transform.position);
            //約40%の確率に45°～70°の幅で飛び跳ね,それ以外は狭い幅20°で飛び跳ねる
            if (UnityEngine.Random.Range(0, 100) <= 40)
            {
                // Range(0, 100) yields 0 to 99, so the wide 45–70 turn is taken for 41 of the 100
                // values and the narrow 0–20 turn otherwise.
                Move.TurnMove(foxMover.transform, 45, 70, moveVector);
            }
            else
            {
                Move.TurnMove(foxMover.transform, 0, 20, moveVector);
            }
            //8回内で
            for (int i = 0; i < 8; i++)
            {
                // Up to eight 45-degree steps cover a full 360 degrees: while a 30-unit ray ahead
                // hits a collider the fox turns and tests again, and the first clear direction
                // ends the loop.
                Ray ray = new Ray(foxMover.transform.position, foxMover.transform.forward);
                RaycastHit raycastHit;
                if (Physics.Raycast(ray, out raycastHit, 30))
                {
                    //45度回転する
                    foxMover.transform.RotateAround(foxMover.transform.position, foxMover.transform.position, 45);
                }
                else
                {
                    break;
                }
            }
            moveVector = Vector3.Cross(foxMover.transform.position, foxMover.transform.forward);

        }
        else if (GlobalInfo.mapID == 2)
        {
            // findDestination writes moveVector, minDistance, minMoveAngle and isLeft as side
            // effects; the argument is only forwarded.
            findDestination(moveVector);
            if (moveVector == Vector3.zero)
            {
                return;
            }
            if (!isLeft)
            {
                // Vector3.Angle is unsigned (0 to 180), so the side found by searchDes supplies
                // the sign.
                minMoveAngle = -minMoveAngle;
			}
            foxMover.transform.RotateAround(foxMover.transform.position, foxMover.transform.position, minMoveAngle);
			// Clip speed is inversely proportional to target distance, so a target twice as far
			// halves it; searchDes rejects distances under 5, so minDistance is never zero here.
			foxAnimation["FoxJump"].speed = foxMover.moveSpeed * GlobalInfo.groundSize / minDistance * 0.014f;
		}
	}

    void findDestination(Vector3 v)
    {
        // Cut trees and leaves share one running best score starting at -1, so both tags compete
        // on one scale; if nothing qualifies the score stays negative and moveVector is cleared.
        float maxDistance = -1;
        GameObject[] cutTreeObjs = GameObject.FindGameObjectsWithTag("CutTree");
        maxDistance = searchDes(cutTreeObjs, v, maxDistance);
        GameObject[] leafObjs = GameObject.FindGameObjectsWithTag("Leaf");
        maxDistance = searchDes(leafObjs, v, maxDistance);
        //見つけない場合
        if (maxDistance < 0)
        {
            moveVector = Vector3.zero;
        }
    }

    //objsから条件に合うものを探す。戻り値は距離
    float searchDes(GameObject[] objs, Vector3 v, float maxDistance)
    {
		for (int i = 0; i < objs.Length; i++)
		{
			float d = Vector3.Distance(objs[i].transform.position, foxMover.transform.position);
			//距離が短いと動かない、遠いと見えない
			if (d < 5 || d > 40)
			{
				continue;
			}


            //プレイヤーにより近い木を探しに行く
			float distanceToPlayer = Vector3.Distance(foxMover.transform.position, foxMover.playerTransform.position);
            float desToPlayer = Vector3.Distance(objs[i].transform.position, foxMover.playerTransform.position);
            // Skips objects within 10 of the player that are also nearer the player than the fox,
            // e.g. with the fox 15 away, a tree 8 from the player is skipped.
            if (desToPlayer < 10 && distanceToPlayer > desToPlayer)
            {
                continue;
            }
            //cubeをセット
			if (maxDistance < desToPlayer)
			{
				// Keeps the object farthest from the player; strictly greater wins, so on ties the
				// first found stays.
				moveVector = Vector3.Cross(foxMover.transform.position, objs[i].transform.position);
				minDistance = d;
				minMoveAngle = Vector3.Angle(foxMover.transform.forward, objs[i].transform.position - foxMover.transform.position);
				Vector3 temp = foxMover.transform.InverseTransformPoint(objs[i].transform.position);
				// Positive local x counts as left; zero counts as right.
				isLeft = temp.x > 0 ? true:false;
				maxDistance = desToPlayer;
			}
		}
        return maxDistance;
    }


}
