/*
 * Runs one stage of the game scene. Start reads the chosen map and level from GlobalInfo and the
 * stage list, builds the ground, scatters objects over the spherical ground and preloads an
 * interstitial ad. Update then darkens the light, drives the screen fade, spawns shooting stars,
 * counts down the time, spawns icons and turns touches into steering flags each frame. Play is
 * gated by the shared GlobalInfo.nowPlayState, which Start sets to INTRO_FLY and which later moves
 * through PLAYING, PAUSE, GAMEOVER and END. Every placement appends to randomPositionList, so each
 * later object keeps its distance from all earlier ones and from the player start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class GameController : MonoBehaviour {

	public Transform playerTransform;
	public Transform cameraTransform;
	public GameObject foxObj;
	public GameObject[] treeObj;
	public GameObject snakeObj;
	public GameObject cutTreeObj1;
	public GameObject cutTreeObj2;
	public GameObject cutTreeObj3;
	public GameObject leafObj1;
	public GameObject leafObj2;
	public GameObject leafObj3;
	public GameObject starObj;
	public GameObject hurdleObj;
	public GameObject sampleObj;
	public Camera minimapCam;

	public GameObject[] snakeGround;
	public GameObject[] oceanGround;
	public GameObject[] mazeGround;
	public Text seed1PointText;
	public Text seed2PointText;
	public Text seed3PointText;
	public Text rosePointText;
	public Text starPointText;

	public Text timeCountTxt;
	public float planeIconCreatInterval;
	public GameObject planeIconObj;
	public float clockIconCreatInterval;
	public float transIconCreatInterval;
	public GameObject clockIconObj;
	public GameObject shootingStarObj;
	public Transform backgroundTransform;
	public List<GameObject> fireList;
	public Image fadeImg;
	public Image timeGaugeImg;
	public Animator topStarGoldAnim;
	public Animator topStarSilverAnim;
	public Animator topStarBronzeAnim;
	public float maxTimeCount;
	public Image titleImg;
	public Sprite[] titleImgSprite;
	public PlayerController playerCtrl;
	public Transform directionBtnTr;
	public GameObject[] bgObj;
	public UnityEngine.Light light0;

	/// <summary>
	/// Every position used so far on the sphere. On map 1 the volcano points come first, and the
	/// player start follows them; on the other maps the player start is entry 0.
	/// </summary>
	List<Vector3> randomPositionList;
	float planeIconCounter;
	/// <summary>
	/// Live plane icon count, raised when Update spawns one and lowered by ResetPlaneIcon; spawning
	/// stops at GetItemNum.
	/// </summary>
	int isExistPlaneIcon;
	float clockIconCounter;
	float transIconCounter;
	int isExistClockIcon;
	int isExistTransIcon;
	GameObject groundObj;
	List<GameObject> currentFireList;
	/// <summary>
	/// Fireworks spawned so far. Once it passes five, each new firework drops the oldest list
	/// entry, so the list holds six.
	/// </summary>
	int fireIdx = 0;
	bool isFadeIn;
	/// <summary>
	/// Alpha of fadeImg: fading in lowers it to 0, fading out raises it to 1 and then loads a
	/// scene.
	/// </summary>
	float fades;
	CanvasController canvasCtrl;
	/// <summary>
	/// Picks the scene the fade-out loads: Main when true, GamePlay otherwise.
	/// </summary>
	bool isGoHome;
	/// <summary>
	/// Time rating of 3, 2, 1 or 0, set by SetTimeCountSprite and added to seed points in StageEnd.
	/// </summary>
	int seedCnt;
	/// <summary>
	/// Output of FindNearObj; it keeps its last value when no tagged object is found.
	/// </summary>
	Transform minDisObjTransform;
	/// <summary>
	/// Original light colour, kept so the darkening in Update scales from it and does not compound
	/// frame after frame.
	/// </summary>
	Color lightColorBase;
	InterstitialAd interstitial;


	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 40;

		// mapID indexes bgObj and titleImgSprite directly, so both arrays need an entry at every
		// map ID in use.
		bgObj[GlobalInfo.mapID].SetActive(true);

		canvasCtrl = GameObject.Find("Canvas").GetComponent<CanvasController>();
		randomPositionList = new List<Vector3>();
		currentFireList = new List<GameObject>();

		GlobalInfo.nowPlayState = PlayState.INTRO_FLY;

		isFadeIn = true;
		fades = 1.0f;
		lightColorBase = light0.color;

		if(GlobalInfo.tutorialStep != -1){
			GlobalInfo.isTutorialOn = false;
		}

		GlobalInfo.GetSeed1Point(seed1PointText);
		GlobalInfo.GetSeed2Point(seed2PointText);
		GlobalInfo.GetSeed3Point(seed3PointText);
		GlobalInfo.GetRosePoint(rosePointText);
		GlobalInfo.GetStarPoint(starPointText);
		StageInfo stageInfo = StageList.Instance.GetStageInfo(GlobalInfo.mapID,GlobalInfo.mapLv);
		// stageInfo.groundSize is the sphere radius (the player starts at its top), and GlobalInfo
		// keeps twice that. Other code halves it back: radius 30 gives 60, and 60/2 puts the icons
		// on the surface.
		GlobalInfo.groundSize = stageInfo.groundSize*2f;
		GlobalInfo.timeCount = 0.1f;
		maxTimeCount = stageInfo.timeLimit;
		playerTransform.position = new Vector3(0,stageInfo.groundSize,0);
		titleImg.sprite = titleImgSprite[GlobalInfo.mapID];

		Transform tmpTransform = titleImg.transform.GetChild(0);
		Text lvText = tmpTransform.GetComponent<Text>();
		lvText.text = "Lv."+GlobalInfo.mapLv.ToString("00");

		// Each map sets the level label offset and its ground prefab. Maps 1 and 2 pick by level
		// tier (levels 1–3, 4–6, 7+), map 3 has one maze per level at index mapLv-1, and map 1
		// registers its volcanoes before any placement.
		switch(GlobalInfo.mapID){
		case 1:
			tmpTransform.localPosition = new Vector3(38.0f,-2.2f,0);
			groundObj = Instantiate(snakeGround[getGroundNum(GlobalInfo.mapLv)],Vector3.zero,Quaternion.Euler(-90.0f,0,0));
			groundObj.transform.localScale = Vector3.one;
			AddVolcanoPositions();
			break;
		case 2:
			tmpTransform.localPosition = new Vector3(15.0f,-2.2f,0);
			groundObj = Instantiate(oceanGround[getGroundNum(GlobalInfo.mapLv)],Vector3.zero,Quaternion.Euler(-90.0f,0,0));
			groundObj.transform.localScale = Vector3.one;
			if(GlobalInfo.mapLv <= 3){
				GameObject tmpObj = groundObj.transform.GetChild(0).GetChild(2).gameObject;
				tmpObj.SetActive(false);
			}
			break;
		case 3:
			tmpTransform.localPosition = new Vector3(19.0f,-2.2f,0);
			groundObj = Instantiate(mazeGround[GlobalInfo.mapLv-1],Vector3.zero,Quaternion.Euler(-90.0f,0,0));
			groundObj.transform.localScale = Vector3.one;
			break;
		default:
			break;
		}

		// All three badge animators get the same controller for the tier, so every badge shows
		// bronze on levels 1–3, silver on 4–6 and gold from 7 on.
		if(GlobalInfo.mapLv <= 3){
			topStarGoldAnim.runtimeAnimatorController = topStarBronzeAnim.runtimeAnimatorController;
			topStarSilverAnim.runtimeAnimatorController = topStarBronzeAnim.runtimeAnimatorController;
		}else if(GlobalInfo.mapLv <= 6){
			topStarGoldAnim.runtimeAnimatorController = topStarSilverAnim.runtimeAnimatorController;
			topStarBronzeAnim.runtimeAnimatorController = topStarSilverAnim.runtimeAnimatorController;
		}else{
			topStarSilverAnim.runtimeAnimatorController = topStarGoldAnim.runtimeAnimatorController;
			topStarBronzeAnim.runtimeAnimatorController = topStarGoldAnim.runtimeAnimatorController;
		}

		// Radius times 1.05 fits the whole sphere in the minimap with a small margin; radius 30
		// gives 31.5.
		minimapCam.orthographicSize = stageInfo.groundSize*1.05f;
		// Must come after the ground and player position are set. Placement reads the player
		// start, and on map 3 it raycasts against the ground's colliders.
		MakeObjs(stageInfo);

		InitPlaneIcon();
		InitClockIcon();
		InitTransIcon();

		// Loaded now so the ad can be ready by the time GameClearCor shows it.
		string appId = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";
		string interstitialAdUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
		MobileAds.Initialize(appId);
		interstitial = new InterstitialAd(interstitialAdUnitId);
		AdRequest adRequest = new AdRequest.Builder().Build();
		interstitial.LoadAd(adRequest);
	}

	/// <summary>
	/// Maps a level to its tier index: 1–3 give 0, 4–6 give 1, anything higher gives 2.
	/// </summary>
	int getGroundNum(int stageNum){
		if(stageNum <= 3) return 0; 
		else if(stageNum <= 6) return 1; 
		else return 2;
	}

	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape) && GlobalInfo.nowPlayState == PlayState.PLAYING){
			PauseBtnClick ();
			return;
		}

		// On the lower hemisphere the light loses red and green in proportion to depth while blue
		// stays. At 135° the rate is 0.5 and red and green are halved; at 180° both reach zero.
		float angle = Vector3.Angle(Vector3.up, playerTransform.position);
		if(angle > 90){
			float lightRate = (angle - 90)/90;
			light0.color = new Color(lightColorBase.r*(1f-lightRate), lightColorBase.g*(1f-lightRate), lightColorBase.b);
		}

		// Fading in takes two seconds and fading out one. The scene loads as soon as the alpha
		// reaches 1.
		if(isFadeIn && fades > 0){
			fades -= Time.deltaTime / 2;
			if(fades < 0)	fades = 0;
			fadeImg.color = new Color (0, 0, 0, fades);
		}else if(!isFadeIn && fades < 1){
			fades += Time.deltaTime;
			if(fades > 1){
				fades = 1;
				if (isGoHome) {
					SceneManager.LoadScene ("Main");
				}else{
					SceneManager.LoadScene("GamePlay");
				}
			}
			fadeImg.color = new Color (0, 0, 0, fades);
		}

		// Fading still runs above this point, but nothing below does.
		if(GlobalInfo.nowPlayState == PlayState.PAUSE){
			return;
		}

		// A 0.5% chance per frame; at the 40 fps target that is about one shooting star every five
		// seconds, placed just in front of the background.
		if(UnityEngine.Random.Range(0f,1f) < 0.005f){
			Vector3 originPosition = backgroundTransform.position + Vector3.back;
			float randPosX = UnityEngine.Random.Range(-10f,10f);
			float randPosY = UnityEngine.Random.Range(0f,10f);
			originPosition += new Vector3(randPosX, randPosY, 0f);
			Instantiate(shootingStarObj, originPosition, Quaternion.Euler(0,0,UnityEngine.Random.Range(5f,20f)));
		}

		// Only PLAYING counts down, spawns icons and reads input.
		if(GlobalInfo.nowPlayState != PlayState.PLAYING){
			return;
		}

		canvasCtrl.ShowTutorial();

		GlobalInfo.timeCount -= Time.deltaTime;
		if(GlobalInfo.timeCount <= 0){
			// GameOver sets the time to 0 and the state to GAMEOVER, so this branch runs only once.
			GameOver();
			return;//timeover
		}
		OutTimeCount();

		// The counter is not reset here, so once it goes negative one icon spawns per frame until
		// the cap. On level 7 or above, six icons appear on six frames after the first second.
		// ResetPlaneIcon restarts the delay.
		if(GlobalInfo.mapID != 3){
			if(isExistPlaneIcon < GetItemNum()){
				planeIconCounter -= Time.deltaTime;
				if(planeIconCounter < 0){
					MakeObj(12, planeIconObj, 1, randomPositionList, GlobalInfo.groundSize/2f);
					isExistPlaneIcon++;
				}
			}
		}

		if(isExistClockIcon < GetItemNum()){
			clockIconCounter -= Time.deltaTime;
			if(clockIconCounter < 0){
				MakeObj(13, clockIconObj, 1, randomPositionList, GlobalInfo.groundSize/2f);
				isExistClockIcon++;
			}
		}

		ProcTouch ();
	}

	/// <summary>
	/// Cap on each icon kind alive at once: 1 for levels 1–3, 2 for 4–6 and 6 above.
	/// </summary>
	int GetItemNum(){
		if(GlobalInfo.mapLv <= 3){
			return 1;
		}else if(GlobalInfo.mapLv <= 6){
			return 2;
		}else{
			return 6;
		}
	}

	void ProcTouch(){
		if(GlobalInfo.nowPlayState == PlayState.END || GlobalInfo.nowPlayState ==PlayState.ENDING_ANIM || GlobalInfo.nowPlayState ==PlayState.GAMEOVER || GlobalInfo.nowPlayState == PlayState.INTRO_COUNTDOWN || GlobalInfo.nowPlayState == PlayState.INTRO_FLY) return;

		// The touch is measured from the direction button's screen position. Touches below the
		// button are raised to its height, so the vertical offset is never negative.
		if(Input.GetMouseButton(0)){
			Vector3 mousePosition = Input.mousePosition;
			if(mousePosition.y < directionBtnTr.position.y){
				mousePosition.y = directionBtnTr.position.y;
			}
			float xPosTmp = mousePosition.x - directionBtnTr.position.x;
			float yPosTmp = mousePosition.y - directionBtnTr.position.y;
			// Touches more than 500 px right of the button are not steering input.
			if(xPosTmp > 500){
				return;
			}
			// A 15 px dead zone, with speed saturating at 150 px; 75 px away gives a runPercent of
			// 0.5.
			float distanceBtPoint = Vector3.Distance(mousePosition, directionBtnTr.position);
			if(distanceBtPoint < 15){
				return;
			}
			if(distanceBtPoint > 150){
				distanceBtPoint = 150;
			}
			playerCtrl.runPercent = distanceBtPoint/150;
			// 0 means straight up from the button and 1 fully sideways. An offset of x=30, y=90
			// gives 0.25; x=90, y=30 gives 0.75.
			playerCtrl.curvePercent = Mathf.Abs(xPosTmp)/(Mathf.Abs(xPosTmp) + yPosTmp);

			if(xPosTmp > 0){
				playerCtrl.isLeftBtnPushed = false;
				playerCtrl.isRightBtnPushed = true;
				if(GlobalInfo.isTutorialOn && GlobalInfo.tutorialStep == 7){
					canvasCtrl.HideTutorial();
				}
			}else{
				playerCtrl.isRightBtnPushed = false;
				playerCtrl.isLeftBtnPushed = true;
				if(GlobalInfo.isTutorialOn && GlobalInfo.tutorialStep == 6){
					canvasCtrl.HideTutorial();
				}
			}

			// On map 1 the player always runs while turning. Elsewhere a mostly vertical drag
			// (below 0.5) runs straight and clears the turn flags, and a mostly sideways drag
			// turns in place.
			if(GlobalInfo.mapID == 1){
				playerCtrl.isRunBtnPushed = true;
				if(GlobalInfo.isTutorialOn && GlobalInfo.tutorialStep == 5){
					canvasCtrl.HideTutorial();
				}
			}else if(playerCtrl.curvePercent < 0.5){
				playerCtrl.isRunBtnPushed = true;
				playerCtrl.isRightBtnPushed = false;
				playerCtrl.isLeftBtnPushed = false;
			}else{
				playerCtrl.isRunBtnPushed = false;
			}
		}
		// Releasing the touch clears all three flags, so the player stops.
		if(Input.GetMouseButtonUp(0)){
			playerCtrl.isLeftBtnPushed = false;
			playerCtrl.isRightBtnPushed = false;
			playerCtrl.isRunBtnPushed = false;
			if(GlobalInfo.isTutorialOn && GlobalInfo.tutorialStep == 4){
				canvasCtrl.HideTutorial();
			}
		}
	}

	/// <summary>
	/// The flags are cleared so the player stops steering. With the time forced to 0, OutTimeCount
	/// shows 00:00, hides the last badge and drops seedCnt to 0; the overlay follows two seconds
	/// later.
	/// </summary>
	void GameOver(){
		playerCtrl.isLeftBtnPushed = false;
		playerCtrl.isRightBtnPushed = false;
		playerCtrl.isRunBtnPushed = false;
		playerCtrl.SetGameoverAnim();
		GlobalInfo.nowPlayState = PlayState.GAMEOVER;
		GlobalInfo.timeCount = 0;
		OutTimeCount();

		StartCoroutine(GameOverCor());
	}

	IEnumerator GameOverCor(){
		yield return new WaitForSeconds(2.0f);	
		canvasCtrl.ShowGameOverObjs();
	}

	/// <summary>
	/// Losing focus pauses only during PLAYING. Regaining focus resumes any PAUSE, including one
	/// started from the pause button.
	/// </summary>
	void OnApplicationFocus(bool hasFocus){
		if(hasFocus){
			if(GlobalInfo.nowPlayState == PlayState.PAUSE){
				ResumeBtnClick ();
			}
		}else{
			if(GlobalInfo.nowPlayState == PlayState.PLAYING){
				PauseBtnClick ();
			}
		}
	}

	/// <summary>
	/// Mirrors OnApplicationFocus for the app being suspended and brought back.
	/// </summary>
	void OnApplicationPause(bool pauseStatus){
		if(!pauseStatus){
			if(GlobalInfo.nowPlayState == PlayState.PAUSE){
				ResumeBtnClick ();
			}
		}else{
			if(GlobalInfo.nowPlayState == PlayState.PLAYING){
				PauseBtnClick ();
			}
		}
	}

	/// <summary>
	/// With maxTimeCount 120: 70 s left gives gold and 3 (above 60), 30 s gives silver and 2 (above
	/// 24), 10 s gives bronze and 1. Each branch hides only the next higher badge, because time
	/// only falls.
	/// </summary>
	public void SetTimeCountSprite(){
		timeGaugeImg.fillAmount = GlobalInfo.timeCount / maxTimeCount;
		if(GlobalInfo.timeCount > maxTimeCount/2){
			topStarGoldAnim.SetBool ("isExist",true);
			seedCnt = 3;
		}else if(GlobalInfo.timeCount > maxTimeCount/5){
			topStarGoldAnim.SetBool ("isExist",false);
			topStarSilverAnim.SetBool ("isExist",true);
			seedCnt = 2;
		}else if(GlobalInfo.timeCount > 0){
			topStarSilverAnim.SetBool ("isExist",false);
			topStarBronzeAnim.SetBool ("isExist",true);
			seedCnt = 1;
		}else {
			topStarBronzeAnim.SetBool ("isExist",false);
			seedCnt = 0;
		} 
	}

	/// <summary>
	/// The seed reward is the rating at the moment of clearing, and it is added to the point pool
	/// of the level's tier.
	/// </summary>
	public void StageEnd(){
		StartCoroutine(FireSpawn());
		GlobalInfo.SetStageCurrentLv();
		if(GlobalInfo.mapLv <= 3){
			GlobalInfo.SetSeed1Point(GlobalInfo.seed1Point+seedCnt,seed1PointText);
		}else if(GlobalInfo.mapLv <= 6){
			GlobalInfo.SetSeed2Point(GlobalInfo.seed2Point+seedCnt,seed2PointText);
		}else{
			GlobalInfo.SetSeed3Point(GlobalInfo.seed3Point+seedCnt,seed3PointText);
		}
		StartCoroutine(GameClearCor());
	}

	/// <summary>
	/// After three seconds the ad is shown if loaded, except on map 1 levels 1–2; only then does
	/// the state become END with the clear screen.
	/// </summary>
	IEnumerator GameClearCor(){
		playerCtrl.SetGameClearAnim();
		yield return new WaitForSeconds(3.0f);
		if(GlobalInfo.mapID != 1 || GlobalInfo.mapLv > 2){
			if (interstitial.IsLoaded()) {
				interstitial.Show();
			} 
		}

		GlobalInfo.nowPlayState = PlayState.END;
		canvasCtrl.ShowGameClearObjs();
	}

	/// <summary>
	/// Loops for as long as the coroutine lives. Each firework is a child of the camera, 20–50
	/// units ahead within a spread box, and comes with a sound, spaced 0.3–0.6 s apart.
	/// </summary>
	IEnumerator FireSpawn(){
		while(true){
			if(fireIdx > 5){
				currentFireList.RemoveAt(0);
			}
			GameObject tmpObj = Instantiate(fireList[UnityEngine.Random.Range(0,fireList.Count)], Vector3.zero, Quaternion.Euler(0,0,0), cameraTransform);
			tmpObj.transform.localPosition = new Vector3(UnityEngine.Random.Range(-20f,20f),UnityEngine.Random.Range(0f,15f),UnityEngine.Random.Range(20f, 50f));
			currentFireList.Add(tmpObj);
			fireIdx++;

			playerCtrl.audioSource.clip = playerCtrl.fireworkAudio;
			playerCtrl.audioSource.Play();

			yield return new WaitForSeconds(UnityEngine.Random.Range(0.3f,0.6f));
		}
	}

	/// <summary>
	/// 125.7 s gives min 2 and sec 5, shown as "02:05"; the badges and rating are refreshed from
	/// the same time.
	/// </summary>
	public void OutTimeCount(){
		float min = Mathf.Floor (GlobalInfo.timeCount / 60);  
		float sec = Mathf.Floor (GlobalInfo.timeCount % 60);
		timeCountTxt.text = min.ToString("00")+":"+sec.ToString("00");
		SetTimeCountSprite ();
	}

	/// <summary>
	/// Order matters: earlier kinds pick spots first, and each later kind must keep its distance
	/// from everything placed before it, the player start included.
	/// </summary>
	void MakeObjs(StageInfo stageInfo){
		randomPositionList.Add(playerTransform.position);
		MakeObj(1, foxObj, stageInfo.numFox, randomPositionList, stageInfo.groundSize, stageInfo.foxSpeed);
		MakeObj(4, cutTreeObj1, stageInfo.numCutTree, randomPositionList, stageInfo.groundSize);
		MakeObj(5, leafObj1, stageInfo.numLeaf, randomPositionList, stageInfo.groundSize);
		MakeObj(11, starObj, stageInfo.numStar, randomPositionList, stageInfo.groundSize);
		MakeObj(2, treeObj[1], stageInfo.numTree, randomPositionList, stageInfo.groundSize);
		MakeObj(3, snakeObj, stageInfo.numSnake, randomPositionList, stageInfo.groundSize);
		MakeObj(6, hurdleObj, stageInfo.numHurdle, randomPositionList, stageInfo.groundSize);
	}

	/// <summary>
	/// Each volcano child of the ground's second child is projected onto the sphere surface (radius
	/// GlobalInfo.groundSize/2) and recorded, so placement keeps away from it.
	/// </summary>
	void AddVolcanoPositions(){
		Transform tr = groundObj.transform.GetChild(1);
		for(int i = 0; i < tr.childCount; i++){
			Transform childTr = tr.GetChild(i);
			Vector3 tmpPos = childTr.position.normalized;
			tmpPos *= GlobalInfo.groundSize/2f;
			randomPositionList.Add(tmpPos);
		}
	}

	/// <summary>
	/// The type numbers follow the call sites, e.g. 1 with foxObj, 3 with snakeObj, 11 with
	/// starObj, 12 and 13 with the plane and clock icons. groundSize is the radius, objects are set
	/// 0.3 inside it, and each is rotated so its up points away from the centre.
	/// </summary>
	void MakeObj(int type, GameObject gameObj, int num, List<Vector3> randomPositionList, float groundSize, float speed = 0){
		// Marks list indices already taken during this call on map 2, so no two items share a
		// spot.
		bool[] isVolcano = new bool[1000];
		bool isOk = true;

		// The fox is created once and num is ignored. Map 1 places it 30° from the player around
		// the x axis, map 2 20° from the player start (list entry 0), and map 3 at the opposite
		// pole, upside down and without a speed.
		if(type == 1){
			if(GlobalInfo.mapID == 1){
				GameObject ins = Instantiate(gameObj, playerTransform.position, Quaternion.Euler(0f,0f,0f));
				ins.transform.RotateAround(Vector3.zero, Vector3.left, -30f);
				FoxMover foxMover = ins.GetComponent<FoxMover>();
				foxMover.playerTransform = playerTransform;
				foxMover.moveSpeed = speed;
			}else if(GlobalInfo.mapID == 2){
				Vector3 tmpPosition = randomPositionList[0];
				GameObject ins = Instantiate(gameObj, tmpPosition, Quaternion.FromToRotation(Vector3.up, tmpPosition));
				ins.transform.RotateAround(Vector3.zero, Vector3.left, -20f);
				FoxMover foxMover = ins.GetComponent<FoxMover>();
				foxMover.playerTransform = playerTransform;
				foxMover.moveSpeed = speed;
			}else if(GlobalInfo.mapID == 3){
				GameObject ins = Instantiate(gameObj, new Vector3(0,-playerTransform.position.y,0), Quaternion.Euler(180f,0f,0f));
				FoxMover foxMover = ins.GetComponent<FoxMover>();
				foxMover.playerTransform = playerTransform;
			}
		}else{
			for(int i=0;i<num;i++){
				Vector3 randomPosition;

				GameObject tmpObj = null;

				// Map 2 stars and icons reuse recorded positions. Index 0 is skipped because
				// Random.Range excludes its upper bound from 1 up, so the player start is never
				// chosen.
				if(GlobalInfo.mapID == 2 && (type == 11 || type == 12 || type == 13)){
					int rNum;
					do{
						rNum = UnityEngine.Random.Range(1,randomPositionList.Count);
					}while(isVolcano[rNum]);
					randomPosition = randomPositionList[rNum];
					isVolcano[rNum] = true;
				}else{
					int tryCnt = 0;
					isOk = false;
					while(true){
						// Map 3 drops a probe at a level-dependent latitude and a random
						// longitude, and keeps the spot only if nothing lies within 8 units of its
						// Head in the four horizontal directions. After 1000 failed probes the
						// last one is still passed to DistanceCheck.
						if (GlobalInfo.mapID == 3) {
							randomPosition = Vector3.up;
							for(int j=0; j<1000; j++){
								if(tmpObj != null){
									GameObject.Destroy(tmpObj);
								}
								Quaternion rotation = Quaternion.Euler(GetRandDegree(),UnityEngine.Random.Range(0f,360f),0);
								randomPosition = rotation * Vector3.up * (groundSize - 0.3f);
								tmpObj = Instantiate(sampleObj, randomPosition, Quaternion.FromToRotation(Vector3.up, randomPosition));
								Transform head = tmpObj.transform.Find("Head");
								if (RayHitCheck(head.position, tmpObj.transform.forward, 8)) {
									continue;
								} else if (RayHitCheck(head.position, tmpObj.transform.right, 8)) {
									continue;
								} else if (RayHitCheck(head.position, -tmpObj.transform.forward, 8)) {
									continue;
								} else if (RayHitCheck(head.position, -tmpObj.transform.right, 8)) {
									continue;
								} else {
									if(tmpObj != null){
										GameObject.Destroy(tmpObj);
									}
									break;
								}
							}
						} else {
							randomPosition = UnityEngine.Random.insideUnitSphere.normalized * (groundSize - 0.3f);
						}

						// Up to 1001 candidates are tried; each accepted spot is recorded so later
						// objects avoid it.
						if(DistanceCheck(type, randomPositionList, randomPosition)){
							isOk = true;
							randomPositionList.Add(randomPosition);
							break;
						}

						tryCnt++;
						if(tryCnt > 1000) break;
					}
				}
				// If no spot passed, the call stops placing the rest of its objects once ten or
				// more positions are recorded. Otherwise it uses an unchecked random spot.
				if(!isOk){
					if(randomPositionList.Count >= 10){
						return;
					}
					randomPosition = UnityEngine.Random.insideUnitSphere.normalized * (groundSize - 0.3f);
					randomPositionList.Add(randomPosition);
				}

				//second change CutTree or Leaf
				if(type == 4 || type == 5){
					if(GlobalInfo.mapLv <= 2 || UnityEngine.Random.Range(0,2) == 0){
						type = 4;
						if(GlobalInfo.mapLv <= 3){
							gameObj = cutTreeObj3;
						}else{
							int rNum = UnityEngine.Random.Range(0,3);
							if(rNum == 0){
								gameObj = cutTreeObj1;
							}else if(rNum == 1){
								gameObj = cutTreeObj2;
							}else{
								gameObj = cutTreeObj3;
							}
						}
					}else{
						type = 5;
						int rNum = UnityEngine.Random.Range(0,3);
						if(rNum == 0){
							gameObj = leafObj1;
						}else if(rNum == 1){
							gameObj = leafObj2;
						}else{
							gameObj = leafObj3;
						}
					}
				}
				int treeNum = 0;
				// Map 1 picks a tree variant from index 1 up, so treeObj[0] is not used there. On
				// other maps treeNum stays 0.
				if(GlobalInfo.mapID == 1 && type == 2){
					treeNum = UnityEngine.Random.Range(1,treeObj.Length);
					gameObj = treeObj[treeNum];
				}

				// Each item is parented to the nearest cut tree or leaf so it moves with it. Stars
				// also get copies 4° off along two perpendicular great circles around the spot.
				if(GlobalInfo.mapID == 2 && (type == 11 || type == 12 || type == 13)){
					FindNearObj(randomPosition);
					tmpObj = Instantiate(gameObj, randomPosition, Quaternion.FromToRotation(Vector3.up, randomPosition), minDisObjTransform);
					if(type == 11){
						tmpObj = Instantiate(gameObj, randomPosition, Quaternion.FromToRotation(Vector3.up, randomPosition), minDisObjTransform);
						Vector3 forwardV = Vector3.Cross(randomPosition, UnityEngine.Random.insideUnitSphere);
						tmpObj.transform.RotateAround(Vector3.zero, forwardV, 4f);
						tmpObj = Instantiate(gameObj, randomPosition, Quaternion.FromToRotation(Vector3.up, randomPosition), minDisObjTransform);
						tmpObj.transform.RotateAround(Vector3.zero, -forwardV, 4f);

						forwardV = Vector3.Cross(randomPosition, forwardV);
						tmpObj = Instantiate(gameObj, randomPosition, Quaternion.FromToRotation(Vector3.up, randomPosition), minDisObjTransform);
						tmpObj.transform.RotateAround(Vector3.zero, forwardV, 4f);
						tmpObj = Instantiate(gameObj, randomPosition, Quaternion.FromToRotation(Vector3.up, randomPosition), minDisObjTransform);
						tmpObj.transform.RotateAround(Vector3.zero, -forwardV, 4f);
					}
				}else if(type == 11){
					Vector3 forwardV = Vector3.up;
					if(GlobalInfo.mapID == 1){
						forwardV = Vector3.Cross(randomPosition, UnityEngine.Random.insideUnitSphere);
					}else if(GlobalInfo.mapID == 3){
						forwardV = Vector3.up;
					}
					int rowLength = (int)UnityEngine.Random.Range(2f,9f);
					for(int j=0; j<rowLength; j++){
						tmpObj = Instantiate(gameObj, randomPosition, Quaternion.FromToRotation(Vector3.up, randomPosition));
						tmpObj.transform.RotateAround(Vector3.zero, forwardV, j*6);
						randomPositionList.Add(tmpObj.transform.position);
					}
				}else{
					tmpObj = Instantiate(gameObj, randomPosition, Quaternion.FromToRotation(Vector3.up, randomPosition));
				}

				if(type == 1){
				}else if(type == 2){
					// Only tree variants 0–6 get a random 0.7–1.5 scale; higher variants keep
					// their prefab size.
					if(treeNum <= 6){
						float scaleRate = UnityEngine.Random.Range(0.7f,1.5f);
						tmpObj.transform.localScale = new Vector3(scaleRate,scaleRate,scaleRate);
					}
				}else if(type == 3){
					SnakeMover snakeMover = tmpObj.GetComponent<SnakeMover>();
					snakeMover.playerTransform = playerTransform;
				}else if(type == 4){
					float scaleRate = UnityEngine.Random.Range(0.7f,1.2f);
					tmpObj.transform.localScale = new Vector3(scaleRate,scaleRate,scaleRate);
				}else if(type == 5){
					float scaleRate = UnityEngine.Random.Range(0.7f,1.2f);
					tmpObj.transform.localScale = new Vector3(scaleRate,scaleRate,scaleRate);
					LeafRotate leafRotate = tmpObj.GetComponent<LeafRotate>();
					leafRotate.playerTransform = playerTransform;
					// Leaves can move only from level 5 up, and then with a one-in-two chance.
					if(GlobalInfo.mapLv <= 4 || UnityEngine.Random.Range(0,2) == 0){
						leafRotate.isMove = false;
					}else{
						leafRotate.isMove = true;
					}
				}else if(type == 6){
					// Turns the hurdle about its radial axis in 1° steps until its forward lies
					// within 5° of the east–west tangent (position × up).
					while(true){
						tmpObj.transform.RotateAround(tmpObj.transform.position, randomPosition, 1f);
						if(Vector3.Angle(tmpObj.transform.forward, Vector3.Cross(tmpObj.transform.position,Vector3.up)) < 5){
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Searches cut trees first, then leaves; passing the best distance on lets a leaf win only if
	/// it is strictly closer.
	/// </summary>
	void FindNearObj(Vector3 v){
		float lastMinDistance = 99999f;
		GameObject[] objs = GameObject.FindGameObjectsWithTag("CutTree");
		lastMinDistance = SearchDes(objs, v, lastMinDistance);
		objs = GameObject.FindGameObjectsWithTag("Leaf");
		lastMinDistance = SearchDes(objs, v, lastMinDistance);
	}

	/// <summary>
	/// Updates minDisObjTransform with any object closer than minDistance and returns the new best
	/// distance.
	/// </summary>
	float SearchDes(GameObject[] objs, Vector3 v, float minDistance){
		for(int i=0; i<objs.Length; i++){
			float dis = Vector3.Distance (objs[i].transform.position, v);
			if (dis < minDistance) {
				minDisObjTransform = objs[i].transform;
				minDistance = dis;
			}
		}
		return minDistance;
	}

	/// <summary>
	/// True when any collider lies within dur of org along dir.
	/// </summary>
	bool RayHitCheck(Vector3 org, Vector3 dir, float dur){
		RaycastHit hit;
		Ray ray = new Ray(org, dir);
		if(Physics.Raycast(ray, out hit, dur)){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns a polar angle from the up axis, drawn from bands set symmetrically about the equator
	/// (90°), with more bands on higher levels. Level 3, for example, picks one of 50, 90 or 130.
	/// </summary>
	float GetRandDegree() {
		float[] rand = new float[6];
		switch(GlobalInfo.mapLv){
			case 1:
			case 2:
				rand[0] = 65.0f;
				rand[1] = 115.0f;
				return rand[UnityEngine.Random.Range(0,2)];
			case 3:
				rand[0] = 50.0f;
				rand[1] = 90.0f;
				rand[2] = 130.0f;
				return rand[UnityEngine.Random.Range(0,3)];
			case 4:
				rand[0] = 40.0f;
				rand[1] = 74.0f;
				rand[2] = 106.0f;
				rand[3] = 140.0f;
				return rand[UnityEngine.Random.Range(0,4)];
			default:
				rand[0] = 34.0f;
				rand[1] = 56.0f;
				rand[2] = 78.0f;
				rand[3] = 102.0f;
				rand[4] = 124.0f;
				rand[5] = 146.0f;
				return rand[UnityEngine.Random.Range(0,6)];
		}
	}

	/// <summary>
	/// Returns the same six bands as GetRandDegree's default case by index; any other index gives
	/// 34.
	/// </summary>
	float GetRandDegreeRowLv(int n) {
		switch(n){
			case 0:
				return 34.0f;
			case 1:
				return 56.0f;
			case 2:
				return 78.0f;
			case 3:
				return 102.0f;
			case 4:
				return 124.0f;
			case 5:
				return 146.0f;
			default:
				return 34.0f;
		}
	}

	/// <summary>
	/// Foxes and snakes must be at least a radius away from the player. Spacing is then 15 units on
	/// levels 1–3 and 22 above; cut trees and leaves also need a neighbour within 20 or 27.
	/// </summary>
	bool DistanceCheck(int type, List<Vector3> collection, Vector3 a){
		if(type == 1 || type == 3){
			if(Vector3.Distance(a, playerTransform.position) < GlobalInfo.groundSize/2){
				return false;
			}
		}
		if(GlobalInfo.mapLv <= 3){
			if (type == 4 || type == 5) {
				return DistanceCheck2(collection,a, 15f, 20f);
			} else {
				return DistanceCheck1(collection,a,15f);
			}
		}else{
			if (type == 4 || type == 5) {
				return DistanceCheck2(collection,a, 22f, 27f);
			} else {
				return DistanceCheck1(collection,a,22f);
			}
		}
	}

	/// <summary>
	/// Rejects spots within 30° of the top pole, where the player starts, and any spot closer than
	/// minDistance to a recorded one.
	/// </summary>
	bool DistanceCheck1(List<Vector3> collection,Vector3 a,float minDistance){
		if(Vector3.Angle(Vector3.up, a) < 30){
			return false;
		}
		foreach (Vector3 b in collection) {
			if (Vector3.Distance (b,a) < minDistance) {
				return false;
			}
		}
		return true;
	}

	bool DistanceCheck2(List<Vector3> collection,Vector3 a,float minDistance,float maxDistance){
		bool maxCheck = false;
		// Rejects a band around the x=0 great circle, which passes through the start pole. Its
		// half-width is 1200/GlobalInfo.groundSize + 7 degrees: a value of 60 gives 27°, so
		// smaller spheres get a wider band.
		if(Mathf.Abs(90-Vector3.Angle(Vector3.left, a)) < 1200f/GlobalInfo.groundSize + 7){
			return false;
		}
		// Accepts only spots that are no nearer than the minimum to every recorded position and
		// within the maximum of at least one, so these objects form clusters.
		foreach (Vector3 b in collection) {
			float dis = Vector3.Distance(b,a);
			if (dis < minDistance) {
				return false;
			}
			if (dis < maxDistance) {
				maxCheck = true;
			}
		}
		return maxCheck;
	}

	/// <summary>
	/// A zero time scale freezes time-based motion, and Update returns early in PAUSE.
	/// </summary>
	public void PauseBtnClick(){ 
		if(GlobalInfo.nowPlayState != PlayState.PLAYING) return;
		Time.timeScale = 0;
		GlobalInfo.nowPlayState = PlayState.PAUSE;
		if(canvasCtrl != null){
			canvasCtrl.ShowPauseObjs();
		}
	}

	public void ResumeBtnClick(){ 
		Time.timeScale = 1;
		GlobalInfo.nowPlayState = PlayState.PLAYING;
		if(canvasCtrl != null){
			canvasCtrl.ShowPlayingObjs(GlobalInfo.mapID);
		}
	}

	/// <summary>
	/// The time scale is restored because the fade in Update advances by Time.deltaTime, which
	/// stays at zero while paused.
	/// </summary>
	public void GoHomeBtnClick(){
		if(canvasCtrl != null){
			canvasCtrl.ShowFade();
		}
		Time.timeScale = 1;
		isGoHome = true;
		fades = 0;
		isFadeIn = false;
	}

	public void RetryBtnClick(){
		if(canvasCtrl != null){
			canvasCtrl.ShowFade();
		}
		isGoHome = false;
		fades = 0;
		isFadeIn = false;
	}

	public void NextBtnClick(){
		if(canvasCtrl != null){
			canvasCtrl.ShowFade();
		}
		// Raised before the reload, so the next scene reads the new level in Start; the last level plays again.
		if(GlobalInfo.mapLv < GlobalInfo.maxPlanetLevel) GlobalInfo.mapLv++;
		isGoHome = false;
		fades = 0;
		isFadeIn = false;
	}

	/// <summary>
	/// The first plane icon appears after one second of play.
	/// </summary>
	public void InitPlaneIcon(){
		if(GlobalInfo.mapID != 3){
			isExistPlaneIcon = 0;
			planeIconCounter = 1f;
		}
	}

	/// <summary>
	/// Frees one plane icon slot and waits planeIconCreatInterval before Update spawns the next.
	/// </summary>
	public void ResetPlaneIcon(){
		if(GlobalInfo.mapID != 3){
			isExistPlaneIcon--;
			planeIconCounter = planeIconCreatInterval;
		}
	}

	public void InitClockIcon(){
		isExistClockIcon = 0;
		clockIconCounter = 1f;
	}

	/// <summary>
	/// Frees one clock icon slot and waits clockIconCreatInterval before Update spawns the next.
	/// </summary>
	public void ResetClockIcon(){
		isExistClockIcon--;
		clockIconCounter = clockIconCreatInterval;
	}

	public void InitTransIcon(){
		isExistTransIcon = 0;
		transIconCounter = 1f;
	}

	public void ResetTransIcon(){
		isExistTransIcon--;
		transIconCounter = transIconCreatInterval;
	}
}
