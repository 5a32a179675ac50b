/*
 * Moves the player over a spherical ground by rotating its parent transform around the world
 * origin. Each frame, Update reads the global play state and picks a per-frame distance, fixSpeed,
 * from running, plane flight or knock-back. It then either advances a jump arc or rotates the
 * parent and minimap camera through Move.RunMove, and finally applies steering. Trigger callbacks
 * set the surface flags (rock, leaf, cut tree, lake) and mode flags (frozen, knock-back, plane)
 * that Update reads on later frames. A jump takes two calls: JumpBtnDown once per held frame to
 * charge, then JumpBtnUp to launch with the charged power.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the player by GlobalInfo.nowPlayState: INTRO_FLY is the opening flight and landing,
/// PAUSE does nothing, INTRO_COUNTDOWN only updates surface checks, and PLAYING is the only state
/// that accepts jumps and pickups. Touching a fox sets ENDING_ANIM.
/// </summary>
public class PlayerController : MonoBehaviour {
	public GameObject gameControllerObj;
	public Camera mainCamera;
	public Transform minimapCameraTransform;
	public float playerSpeed;
	public float jumpHeight;
	public float onPlaneTime;
	public float clockAddTime;
	public float transTime;
	public float detoxTime;
	public float curveAngle;
	public float accel;
	public float curveAccel;
	public Renderer backgroundRenderer;
	public float scrollSpeed;
	/// <summary>
	/// Update polls these each frame; the shown code only ever clears them (fox touch, plane start
	/// and end, sinking).
	/// </summary>
	public bool isRunBtnPushed = false;
	public bool isLeftBtnPushed = false;
	public bool isRightBtnPushed = false;
	public bool isJumpBtnPushed = false;
	public PlayerAnim playerAnim;
	public Animation playerAnimation;
	public Text starPointText;
	public GameObject planeObj;
	public Transform jumpArrow;
	public GameObject jumpDestPtr;
	public Image btnPlaneDownImg;
	public Sprite rollbackSprite;
	public Sprite planeDownSprite;

	private GameController gameController;
	private Transform cameraTransform;
	/// <summary>
	/// Axis for moving around the origin, recomputed after steering as the cross product of camera
	/// and parent positions, so forward motion follows the current heading.
	/// </summary>
	private Vector3 aroundVector;
	/// <summary>
	/// Knock-back mode after hitting an obstacle; while set, MoveBack makes fixSpeed negative.
	/// </summary>
	private bool isMoveBack = false;
	public bool isBeginFlying = true;
	public bool isGrounding = false;
	/// <summary>
	/// Running speed in units per second, ramped by accel toward playerSpeed * runPercent.
	/// </summary>
	private float nowSpeed = 0f;
	/// <summary>
	/// Jump progress countdown: 100 at take-off and decreased in DoJump; any value above zero means
	/// airborne and blocks new jumps.
	/// </summary>
	private float jumpPosition = 0f;
	private Transform parentTransform;
	private float nowCurveAngle = 0f;
	private float offsetX = 0f;
	private float offsetY = 0f;
	/// <summary>
	/// Distance for the current frame, already multiplied by Time.deltaTime.
	/// </summary>
	private float fixSpeed = 0f;
	/// <summary>
	/// Charge phase kept in [0, π/2] while the jump button is held; realJumpPower maps it through a
	/// sine to [0.5, 1].
	/// </summary>
	private float jumpPower = 0f;
	private float realJumpPower = 0f;
	/// <summary>
	/// jumpHeight scaled by the charge at release, passed to Move.JumpMove for the arc height.
	/// </summary>
	private float fixJumpHeight = 0f;
	private bool isOnCutTree = false;
	private bool isOnLeaf = false;
	private bool isOnRoad = false;
	private bool isOnPond = false;
	private bool isOnRock = false;
    private Transform leafTransform;
    private LeafRotate leafRotate;
	private bool onPlaneMode = false;
	private float onPlaneRemaining;
	private bool isFrozenState = false;
	/// <summary>
	/// Seconds left in the frozen state after a snake bite.
	/// </summary>
	private float detoxRemaining;
	/// <summary>
	/// Field of view at start, the baseline for the plane zoom-out and the zoom back in.
	/// </summary>
	private float cameraSize;
	/// <summary>
	/// Direction of the charge oscillation: true while jumpPower rises.
	/// </summary>
	private bool isJumpPowerUp = true;
	private GameObject jumpDestObj;
	/// <summary>
	/// Landing multiplier; starts at 5 and falls by 1 per second during grounding.
	/// </summary>
	private float groundingSpeed;
	private bool isOnLake = false;
	public Animation planeAnim;
	private float groundSize;
	public AudioClip jumpAudio;
	public AudioClip snakeTouchAudio;
	public AudioClip bumpAudio;
	public AudioClip starAudio;
	public AudioClip timeAudio;
	public AudioClip foxTouchAudio;
	public AudioClip fireworkAudio;
	public AudioSource audioSource;
	private CanvasController canvasCtrl;
	/// <summary>
	/// Fractions of the maximum steering angle and of playerSpeed that the player may reach.
	/// </summary>
	public float curvePercent;
	public float runPercent;
	private bool pondAnimPlayed;
	private bool groundAnimPlayed;
	private float onLakeRemaining;
	private bool isLakeOut;
	/// <summary>
	/// Grace time after leaving a pond on map 2, during which the player cannot be marked as in a
	/// pond again.
	/// </summary>
	private float onGroundRemaining;
	public GameObject jumpBtnObj;
	public GameObject[] charDecos;

	void Start () {
		gameController = gameControllerObj.GetComponent<GameController> ();
		audioSource = GetComponent<AudioSource> ();
		canvasCtrl = GameObject.Find ("Canvas").GetComponent<CanvasController> ();
		playerAnimation.clip = playerAnim.flying;
		playerAnimation.Play();
		// Must run before the scaling below, because it overwrites playerSpeed with the character
		// value.
		LoadCharacterValue ();
		parentTransform = transform.parent;
		cameraTransform = mainCamera.transform;
		pondAnimPlayed = false;
		groundAnimPlayed = true;
		isBeginFlying = true;
		isGrounding = false;
		onPlaneMode = false;
		isMoveBack = false;
		isFrozenState = false;
		isJumpPowerUp = true;
		isOnLake = false;
		nowSpeed = 0f;
		cameraSize = mainCamera.fieldOfView;
		ResetJump ();
		aroundVector = Vector3.Cross (new Vector3 (0f, 35f, -15f), parentTransform.position);
        groundSize = StageList.Instance.GetGroundSize(GlobalInfo.mapID, GlobalInfo.mapLv);
        // Scales speed so larger grounds take proportionally longer to cross; e.g. 10 on ground
        // size 100 becomes 5, and map 3 halves that to 2.5.
        playerSpeed *= 50f/groundSize;

		if (GlobalInfo.mapID == 3){
			playerSpeed *= 0.5f;
		}
		// Tilts the jump arrow down by groundSize / 5.5 degrees, e.g. 10 degrees on ground size
		// 55.
		jumpArrow.localRotation = Quaternion.Euler(-(groundSize / 5.5f), 0, -90f);
		SetCharDecos ();
	}

	public void SetIdleAnim(){
		playerAnimation.clip = playerAnim.idle;
		playerAnimation.Play();
	}

	public void SetGameoverAnim(){
		// Clearing plane mode makes Update stop flight handling before the clip plays.
		onPlaneMode = false;
		playerAnimation.clip = playerAnim.bittenSnake;
		playerAnimation.Play();
	}

	public void SetGameClearAnim(){
		onPlaneMode = false;
		playerAnimation.clip = playerAnim.gameClear;
		playerAnimation.Play();
	}


	// -----------------<Private Methods>-----------------

	// Character Attribute ---------------------------------
	void LoadCharacterValue () {
		playerSpeed = GlobalInfo.GetRunSpeedValue ();
		jumpHeight = GlobalInfo.GetJumpValue ();
		onPlaneTime = GlobalInfo.GetFlyTimeValue ();
		clockAddTime = GlobalInfo.GetTimerValue ();
		transTime = GlobalInfo.GetTransTimeValue ();
		// Map 2 fixes the frozen time at one second whatever the character value.
		if (GlobalInfo.mapID == 2){
			detoxTime = 1f;
		} else {
			detoxTime = GlobalInfo.GetDetoxTimeValue ();
		}
	}


	// -----------------<Private Methods>-----------------

	// Update --------------------------------------------
	void Update () {
		if (GlobalInfo.nowPlayState == PlayState.INTRO_FLY) {
			if (isBeginFlying){
				// Target is 2.5 units above the top of the ground. Forward speed is (distance +
				// 30) per second, so the flight slows as it closes in; within 5 units it switches
				// to grounding.
				Vector3 fixVt = new Vector3(0f, (GlobalInfo.groundSize / 2f) + 2.5f, 0);
				Vector3 gVt = fixVt - transform.position;
				float nowDist = Vector3.Distance (transform.position, fixVt);
				if (nowDist < 5) {
					isBeginFlying = false;
					isGrounding = true;
					groundingSpeed = 5f;
				} else { 
					// Turn rate 220 * dt / distance grows as the target nears; e.g. at 44 units it
					// is 5 * dt.
					transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (gVt), 220f * Time.deltaTime / nowDist);
					transform.Translate (new Vector3 (0f, 0f, (nowDist + 30f) * Time.deltaTime));
				}
			} else if (isGrounding){
				// Plane animation speed drops 0.3 per second, clamped at 0. Forward motion scales
				// with both it and groundingSpeed, so the player drifts to a stop while levelling
				// out.
				float nowPlaneSpeed = planeAnim ["Fly"].speed - (Time.deltaTime * 0.3f);
				if (nowPlaneSpeed < 0f){
					nowPlaneSpeed = 0f;
				}
				planeAnim ["Fly"].speed = nowPlaneSpeed;
				transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (0f, 0f, 0f), Time.deltaTime);
				transform.Translate (new Vector3 (0f, 0f, nowPlaneSpeed * groundingSpeed * Time.deltaTime));
				groundingSpeed -= Time.deltaTime;
			}
			return;
		} else if (GlobalInfo.nowPlayState == PlayState.PAUSE){
			return;
		} else {
			// The lake timer counts down only once isLakeOut is set.
			if (isOnLake && isLakeOut){
				onLakeRemaining -= Time.deltaTime;
				if (onLakeRemaining < 0.1f){
					isOnLake = false;
				}
			}
			// Zooms back toward the base field of view at 20 degrees per second whenever not
			// flying.
			if (!onPlaneMode && mainCamera.fieldOfView > cameraSize){
				mainCamera.fieldOfView -= Time.deltaTime * 20f;
			}
			// Frozen skips surface checks, movement and steering until the detox time runs out.
			if (isFrozenState) {
				FrozenState();
				return;
			}

			if (GlobalInfo.mapID == 2 && !onPlaneMode) {
				// Angle from Vector3.left equals 90 degrees on the circle where x is 0, so the
				// road is a band around that circle; e.g. at level 1 it covers positions within 13
				// degrees of it.
				if ((Mathf.Abs(90f - Vector3.Angle(Vector3.left, transform.position))) < GetRoadAngle()){
					isOnRoad = true;
					pondAnimPlayed = false;
					if (!groundAnimPlayed){
						groundAnimPlayed = true;
					}
				} else { 
					isOnRoad = false;
				}

				// Pond applies only off road, cut tree and leaf with the grace timer expired;
				// leaving a pond restarts a 0.5 second grace.
				if (onGroundRemaining <= 0f && !isOnRoad && !isOnCutTree && !isOnLeaf){
					isOnPond = true;
					groundAnimPlayed = false;
				} else { 
					if (isOnPond){
						onGroundRemaining = 0.5f;
						isOnPond = false;
					} else {
						onGroundRemaining -= Time.deltaTime;
					}
					pondAnimPlayed = false;
				}
				// Standing on a leaf carries the player with it: around the leaf when it is still,
				// or about the origin when it moves.
				if (isOnLeaf) {
					if(!leafRotate.isMove){
						parentTransform.RotateAround (leafTransform.position, leafTransform.position, leafRotate.rotateSpeedFix * Time.deltaTime);
					} else {
	                    parentTransform.RotateAround(Vector3.zero, leafRotate.rotateVt, Time.deltaTime * GlobalInfo.mapLv * 0.5f);
					}
				}
			}
		}

		// INTRO_COUNTDOWN keeps the surface flags current but never moves the player.
		if (GlobalInfo.nowPlayState == PlayState.INTRO_COUNTDOWN) {
			return;
		}
		// Priority: knock-back, then plane flight, then normal running.
		if (isMoveBack) {
			MoveBack ();
		} else if (onPlaneMode) {
			onPlaneRemaining -= Time.deltaTime;
			// Flight ends on a jump press or timeout; the return skips all movement and steering
			// for this frame.
			if (isJumpBtnPushed || onPlaneRemaining < 0f) {
				SetIdleAnim ();
				isJumpBtnPushed = false;
				onPlaneRemaining = onPlaneTime;
				onPlaneMode = false;
				transform.localPosition = Vector3.zero;
				planeObj.SetActive (false);
				btnPlaneDownImg.sprite = rollbackSprite;
				return;
			} else {
				// Zooms out at 20 degrees per second to at most 15 above the base.
				if (mainCamera.fieldOfView < cameraSize + 15f ) {
					mainCamera.fieldOfView += Time.deltaTime * 20f;
				}
				// Flight moves at twice playerSpeed, with no acceleration.
				fixSpeed = playerSpeed * 2f * Time.deltaTime;
			}
		} else { 
			// Charging is driven from here each frame while the button is held.
			if (isJumpBtnPushed) {
				JumpBtnDown ();
			}
			if (isRunBtnPushed) {
				// Accelerates at accel per second up to the cap; e.g. playerSpeed 5 and runPercent
				// 0.8 cap it at 4, with any overshoot clamped on the next frame.
				if (nowSpeed < playerSpeed * runPercent){
					nowSpeed += Time.deltaTime * accel;
				} else {
					nowSpeed = playerSpeed * runPercent;
				}
			} else { 
				if (nowSpeed > 0f) {
					nowSpeed -= Time.deltaTime * accel;
				} else {
					nowSpeed = 0f;
				}
			}
			if (nowSpeed > 0f && playerAnimation.clip != playerAnim.run) {
				// Does not replace a bump clip that is still playing, so the bump is not cut
				// short.
				if (playerAnimation.clip != playerAnim.bump || !playerAnimation.isPlaying) {
					playerAnimation.clip = playerAnim.run;
					playerAnimation.Play ();
				}
			} else if (nowSpeed == 0f && playerAnimation.clip == playerAnim.run) {
				SetIdleAnim ();
			}

			fixSpeed = nowSpeed * Time.deltaTime;
			// Sinking applies only on the ground: jump is hidden and cancelled, speed drops to
			// 30%, and the player sinks 5 units per second to about -4.
			if (jumpPosition == 0f && ((GlobalInfo.mapID == 2 && isOnPond) || (GlobalInfo.mapID == 1 && isOnLake))) {
				if (!pondAnimPlayed){
					playerAnimation.clip = playerAnim.bump;
					playerAnimation.Play();
					pondAnimPlayed = true;
				}
				isJumpBtnPushed = false;
				jumpBtnObj.SetActive (false);
				fixSpeed *= 0.3f;
				if (transform.localPosition.y >= -4f){
					transform.localPosition -= Vector3.up * 5f * Time.deltaTime;
				}
				ResetJump();

			} else if (GlobalInfo.mapID == 1 && isOnRock) {
				jumpBtnObj.SetActive (false);
				transform.localPosition = new Vector3 (0f, 1.5f, 0f);
				ResetJump ();
			} else {
				// The jump button is shown again only while PLAYING.
				if (GlobalInfo.nowPlayState == PlayState.PLAYING){
					jumpBtnObj.SetActive (true);
				}
				transform.localPosition = Vector3.zero;
			}
		}

		// While airborne, the return skips steering so the heading cannot change mid-jump.
		if (jumpPosition > 0f) {
			if (isMoveBack) {
				// During knock-back an airborne player drops 20% of its height per frame and lands
				// once below 0.1.
				transform.localPosition *= 0.8f;
				if (transform.localPosition.y < 0.1f) {
					transform.localPosition = Vector3.zero;
					jumpPosition = 0f;
					ResetJump ();
				}
				Move.RunMove (minimapCameraTransform, Vector3.zero, aroundVector, fixSpeed);
				Move.RunMove (parentTransform, Vector3.zero, aroundVector, fixSpeed);
			} else {
				DoJump ();
			}
			return;
		} else {
			// Skips negligible moves.
			if (Mathf.Abs (fixSpeed) > 0.001f) {
				Move.RunMove (minimapCameraTransform, Vector3.zero, aroundVector, fixSpeed);
				Move.RunMove (parentTransform, Vector3.zero, aroundVector, fixSpeed);
			}
		}

		// Steering ramps at curveAccel per second toward ±curveAngle * curvePercent. With no
		// button held it decays back to zero, snapping once within one step.
		if (isLeftBtnPushed) {
			if (nowCurveAngle > -curveAngle * curvePercent) {
				nowCurveAngle -= curveAccel * Time.deltaTime;
			} else {
				nowCurveAngle = -curveAngle * curvePercent;
			}
		} else if (isRightBtnPushed) {
			if (nowCurveAngle < curveAngle * curvePercent) {
				nowCurveAngle += curveAccel * Time.deltaTime;
			} else {
				nowCurveAngle = curveAngle * curvePercent;
			}
		} else {
			if (Mathf.Abs (nowCurveAngle) > curveAccel * Time.deltaTime) {
				if (nowCurveAngle < 0f) {
					nowCurveAngle += curveAccel * Time.deltaTime;
				} else {
					nowCurveAngle -= curveAccel * Time.deltaTime;
				}
			} else {
				nowCurveAngle = 0f;
			}
		}

		offsetX += scrollSpeed * nowCurveAngle / curveAngle;
		offsetY -= scrollSpeed * fixSpeed;

		// Applies steering and recomputes the movement axis for the next frame.
		UpdatePlayerCameraPos (nowCurveAngle);
	}

	/// <summary>
	/// Half-width in degrees of the map 2 road by level: 13 for 1–3, 11.5 for 4–6, 7.5 for every
	/// other level.
	/// </summary>
	private float GetRoadAngle(){
		switch (GlobalInfo.mapLv){
		case 1:
		case 2:
		case 3:
			return 13f;
		case 4:
		case 5:
		case 6:
			return 11.5f;
		default:
			return 7.5f;
		}
	}

	/// <summary>
	/// Called each frame while held. It oscillates jumpPower between 0 and π/2 at 2 per second
	/// (about 0.79 s each way) and sizes the arrow to match.
	/// </summary>
	public void JumpBtnDown () {
		if (GlobalInfo.nowPlayState != PlayState.PLAYING) {
			return;
		}
		if (isFrozenState) {
			return;
		}
		if (jumpPosition > 0f) {
			return;
		}
		if (onPlaneMode) {
			return;
		}
		// Does nothing during knock-back.
		if (!isMoveBack) {
			if (isJumpPowerUp) {
				if (jumpPower < Mathf.PI / 2) {
					jumpPower += Time.deltaTime * 2f;
				} else {
					isJumpPowerUp = false;
					jumpPower = Mathf.PI / 2;
				}
			} else {
				if (jumpPower > 0) {
					jumpPower -= Time.deltaTime * 2f;
				} else {
					isJumpPowerUp = true;
					jumpPower = 0f;
				}
			}
			// Maps the phase to [0.5, 1]; e.g. a phase of π/6 gives 0.75.
			realJumpPower = Mathf.Sin(jumpPower) * 0.5f + 0.5f;
			// Arrow scale grows with the square of jumpHeight; e.g. jumpHeight 5 at full charge
			// gives 7.
			float scale = realJumpPower * jumpHeight * jumpHeight * 0.28f;
			jumpArrow.localScale = new Vector3 (scale, scale, scale);
			jumpArrow.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Hides every decoration, then shows a fixed set for charLv; e.g. level 5 shows indices 2, 4
	/// and 5. Levels outside 1–9 leave all hidden. The array needs at least 10 entries for level 9.
	/// </summary>
	public void SetCharDecos () {
		for (int i = 0; i < charDecos.Length; i++) {
			charDecos [i].SetActive (false);
		}
		switch (GlobalInfo.charLv) {
		case 1:
			charDecos [0].SetActive (true);
			charDecos [1].SetActive (true);
			break;
		case 2:
			charDecos [0].SetActive (true);
			charDecos [1].SetActive (true);
			charDecos [2].SetActive (true);
			break;
		case 3:
			charDecos [0].SetActive (true);
			charDecos [1].SetActive (true);
			charDecos [2].SetActive (true);
			charDecos [3].SetActive (true);
			break;
		case 4:
			charDecos [1].SetActive (true);
			charDecos [2].SetActive (true);
			charDecos [3].SetActive (true);
			charDecos [4].SetActive (true);
			break;
		case 5:
			charDecos [2].SetActive (true);
			charDecos [4].SetActive (true);
			charDecos [5].SetActive (true);
			break;
		case 6:
			charDecos [4].SetActive (true);
			charDecos [5].SetActive (true);
			charDecos [6].SetActive (true);
			break;
		case 7:
			charDecos [4].SetActive (true);
			charDecos [5].SetActive (true);
			charDecos [6].SetActive (true);
			charDecos [7].SetActive (true);
			break;
		case 8:
			charDecos [4].SetActive (true);
			charDecos [5].SetActive (true);
			charDecos [6].SetActive (true);
			charDecos [7].SetActive (true);
			charDecos [8].SetActive (true);
			break;
		case 9:
			charDecos [4].SetActive (true);
			charDecos [5].SetActive (true);
			charDecos [6].SetActive (true);
			charDecos [7].SetActive (true);
			charDecos [8].SetActive (true);
			charDecos [9].SetActive (true);
			break;
		default:
			break;
		}
	}

	public void JumpBtnUp () {
		// Runs before the state check, so the tutorial hides even when not playing.
		if (GlobalInfo.isTutorialOn && GlobalInfo.tutorialStep == 8) {
			canvasCtrl.HideTutorial ();
		}
		if (GlobalInfo.nowPlayState != PlayState.PLAYING) {
			return;
		}
		if (isFrozenState) {
			return;
		}
		if (jumpPosition > 0f || onPlaneMode) {
			return;
		}
		if (!isMoveBack) {
			audioSource.clip = jumpAudio;
			audioSource.Play ();
			playerAnimation.clip = playerAnim.jump;
			playerAnimation.Play ();
			// Launches at full playerSpeed whatever the running speed was.
			nowSpeed = playerSpeed;
			fixJumpHeight = jumpHeight * realJumpPower;
			jumpPosition = 100f;
			Transform endPoint = jumpArrow.Find ("ArrowEndPoint");
			// Drops a destination marker at the arrow's end, pushed onto the sphere surface at
			// radius (groundSize + 1) / 2, with its back axis turned to the outward direction.
			jumpDestObj = Instantiate (jumpDestPtr, endPoint.position.normalized * (GlobalInfo.groundSize + 1) / 2, Quaternion.FromToRotation(Vector3.back, endPoint.position));
		}
		// The arrow is hidden in every case that passes the guards, including knock-back.
		jumpArrow.gameObject.SetActive (false);
	}

	/// <summary>
	/// Snaps the parent onto the target while keeping the heading. It measures the angle between
	/// the two rotations, signs it by which side the parent lies on, then turns by it about the
	/// outward axis. The minimap camera goes to twice the parent position, facing the origin.
	/// </summary>
	void FixPosition (Transform targetTransform) {
		float angle = Quaternion.Angle (parentTransform.rotation, targetTransform.rotation);
		if (targetTransform.InverseTransformPoint (parentTransform.position).x < 0f) {
			angle = -angle;
		}
		parentTransform.position = targetTransform.position;
		parentTransform.rotation = targetTransform.rotation;
		parentTransform.RotateAround (parentTransform.position, parentTransform.position, angle);
		minimapCameraTransform.position = parentTransform.position * 2;
		minimapCameraTransform.LookAt (Vector3.zero);
	}

	/// <summary>
	/// Counts down detoxRemaining and leaves the frozen state with the idle clip when it passes
	/// zero.
	/// </summary>
	void FrozenState () {
		detoxRemaining -= Time.deltaTime;
		if (detoxRemaining < 0f){
			isFrozenState = false;
			SetIdleAnim ();
		}
	}

	void UpdatePlayerCameraPos (float curve) {
		// The parent position serves as the sphere's outward axis, so this turns the heading by
		// curve degrees in place.
		parentTransform.RotateAround (parentTransform.position, parentTransform.position, curve);
		aroundVector = Vector3.Cross (cameraTransform.position, parentTransform.position);
	}

	private void OnTriggerEnter (Collider collider) {
		// Triggers count only while PLAYING.
		if (GlobalInfo.nowPlayState != PlayState.PLAYING) {
			return;
		}
		// Setting ENDING_ANIM in the Fox case makes every later trigger return early.
		switch (collider.tag) {
		case "Fox":
			isLeftBtnPushed = false;
			isRightBtnPushed = false;
			isRunBtnPushed = false;
			audioSource.clip = foxTouchAudio;
			audioSource.Play ();
			GlobalInfo.nowPlayState = PlayState.ENDING_ANIM;
			Animator cameraAnimator = cameraTransform.gameObject.GetComponent<Animator>();
			// Tells the camera Animator to play its ending state.
			cameraAnimator.SetInteger ("PlayerState", 1);
			if (collider.gameObject != null){
				Destroy (collider.gameObject);
			}
			break;
		case "Tree":
			// Obstacles are ignored in flight; otherwise knock-back starts at speed 8.
			if (onPlaneMode) {
				break;
			}
			audioSource.clip = bumpAudio;
			audioSource.Play ();
			playerAnimation.clip = playerAnim.bump;
			playerAnimation.Play ();
			nowSpeed = 8f;
			isMoveBack = true;
			break;
		case "Volcano":
			if (onPlaneMode) {
				break;
			}
			audioSource.clip = bumpAudio;
			audioSource.Play ();
			playerAnimation.clip = playerAnim.bump;
			playerAnimation.Play ();
			nowSpeed = 8f;
			isMoveBack = true;
			break;
		case "MazeWall":
			if (onPlaneMode) {
				break;
			}
			audioSource.clip = bumpAudio;
			audioSource.Play ();
			nowSpeed = 8f;
			isMoveBack = true;
			break;
		case "Rock":
			// Below height 1.5 the rock is an obstacle, from 1.5 to under 2 the player lands on
			// it, and at 2 or higher the player passes over.
			if (transform.localPosition.y < 1.5f) {
				audioSource.clip = bumpAudio;
				audioSource.Play ();
				playerAnimation.clip = playerAnim.bump;
				playerAnimation.Play ();
				nowSpeed = 8f;
				isMoveBack = true;
			} else if (transform.localPosition.y < 2f) {
				isOnRock = true;
			}
			break;
		// Unlike obstacles, a snake applies even in flight: it freezes the player, clears steering
		// and cancels any jump.
		case "Snake":
			audioSource.clip = snakeTouchAudio;
			audioSource.Play ();
			playerAnimation.clip = playerAnim.bittenSnake;
			playerAnimation.Play ();
			Move.RunMove (collider.transform, Vector3.zero, collider.transform.forward, 180f);
			isFrozenState = true;
			detoxRemaining = detoxTime;
			nowCurveAngle = 0f;
			ResetJump ();
			break;
		case "CutTree":
			isOnCutTree = true;
			break;

		case "Leaf":
			leafTransform = collider.transform;
			// Stored for the map 2 leaf ride in Update.
			leafRotate = collider.GetComponent<LeafRotate>();
			isOnLeaf = true;
			break;
		case "StarIcon":
			audioSource.clip = starAudio;
			audioSource.Play ();
			if (collider.gameObject != null) {
				Destroy (collider.gameObject);
			}
			GlobalInfo.SetStarPoint (GlobalInfo.starPoint + 1, starPointText);
			break;
		case "PlaneIcon":
			if (collider.gameObject != null) {
				Destroy (collider.gameObject);
			}
			playerAnimation.clip = playerAnim.flying;
			playerAnimation.Play ();
			onPlaneRemaining = onPlaneTime;
			onPlaneMode = true;
			isMoveBack = false;
			isJumpBtnPushed = false;
			nowCurveAngle = 0f;
			ResetJump ();
			// Runs after ResetJump, so jumpPosition is 0 here; the player is then lifted 18 units
			// above the parent.
			Move.JumpMove (parentTransform, Vector3.zero, aroundVector, fixSpeed, transform, fixJumpHeight, jumpPosition);
			transform.localPosition += Vector3.up * 18f;
			planeObj.SetActive (true);
			btnPlaneDownImg.sprite = planeDownSprite;
			gameController.ResetPlaneIcon ();
			break;
		case "ClockIcon":
			audioSource.clip = starAudio;
			audioSource.Play ();
			if (collider.gameObject != null) {
				Destroy (collider.gameObject);
			}
			// Adds clockAddTime and clamps to the maximum; e.g. 55 + 10 with a maximum of 60 gives
			// 60.
			GlobalInfo.timeCount += clockAddTime;
			if (GlobalInfo.timeCount > gameController.maxTimeCount) {
				GlobalInfo.timeCount = gameController.maxTimeCount;
			}
			gameController.ResetClockIcon ();
			break;
		case "TransIcon":
			audioSource.clip = timeAudio;
			audioSource.Play ();
			if (collider.gameObject != null) {
				Destroy (collider.gameObject);
			}
			// Same time bonus as the clock; only the sound and the respawn call differ.
			GlobalInfo.timeCount += clockAddTime;
			if (GlobalInfo.timeCount > gameController.maxTimeCount) {
				GlobalInfo.timeCount = gameController.maxTimeCount;
			}
			gameController.ResetTransIcon ();
			break;
		case "Lakes":
			isOnLake = true;
			isLakeOut = false;
			// The lake effect may last one second after the exit timer starts.
			onLakeRemaining = 1.0f;
			break;
		}
	}

	void OnTriggerExit (Collider collider){
		// Exits outside PLAYING are ignored, so a flag set earlier stays set.
		if (GlobalInfo.nowPlayState != PlayState.PLAYING) {
			return;
		}
		switch (collider.tag) {
		case "CutTree":
			isOnCutTree = false;
			break;
		case "Leaf":
			isOnLeaf = false;
			break;
		case "Rock":
			isOnRock = false;
			break;
		case "Lakes":
			isOnLake = false;
			break;
		}
	}

	/// <summary>
	/// Clears all jump state, hides the arrow and destroys the destination marker if one exists.
	/// </summary>
	void ResetJump () {
		jumpPosition = 0f;
		jumpPower = 0f;
		realJumpPower = 0f;
		jumpArrow.gameObject.SetActive (false);
		if (jumpDestObj != null) {
			Destroy (jumpDestObj);
		}
	}


	// -----------------<Private Methods>-----------------

	void DoJump () {
		// Landing on a rock on map 1 ends the jump at the rock's height.
		if (GlobalInfo.mapID == 1 && isOnRock) {
			jumpBtnObj.SetActive (false);
			transform.localPosition = new Vector3 (0f, 1.5f, 0f);
			ResetJump ();
			return;
		}
		// Progress falls by 600 / (realJumpPower * jumpHeight) per second; e.g. full charge with
		// jumpHeight 5 gives 120 per second, about 0.83 s for the whole jump, and half charge
		// halves that.
		jumpPosition -= Time.deltaTime * 600 / realJumpPower / jumpHeight;
		if (jumpPosition < 0f) {
			ResetJump ();
		}
		// Forward speed during a jump is jumpHeight * 3 * 50 / groundSize per second; e.g. 15 with
		// jumpHeight 5 on ground size 50.
		float fixJumpSpeed = jumpHeight * Time.deltaTime * 3f * (50 / groundSize);
		if (isMoveBack) {
			fixJumpSpeed = -fixJumpSpeed;
		}
		Move.JumpMove (parentTransform, Vector3.zero, aroundVector, fixJumpSpeed, transform, fixJumpHeight, jumpPosition);
		Move.RunMove (minimapCameraTransform, Vector3.zero, aroundVector, fixJumpSpeed);
	}

	void MoveBack () {
		// Slows at accel / 8 per second from the bump speed of 8; knock-back ends once below 2 and
		// on the ground, e.g. after 6 seconds with accel 8.
		nowSpeed -= Time.deltaTime * accel / 8;
		if (nowSpeed < 2f && jumpPosition <= 0f) {
			isMoveBack = false;
		} else {
			fixSpeed = -nowSpeed * Time.deltaTime;
		}
	}

	/// <summary>
	/// Chains SearchDes over every CutTree and then every Leaf object to get the smallest distance
	/// to v.
	/// </summary>
	void FindNearObj (Vector3 v) {
		float minDist = 99999;
		GameObject[] cutTrees = GameObject.FindGameObjectsWithTag ("CutTree");
		minDist = SearchDes (cutTrees, v, minDist);
		GameObject[] leaves = GameObject.FindGameObjectsWithTag ("Leaf");
		minDist = SearchDes (leaves, v, minDist);
	}

	/// <summary>
	/// Returns the smaller of minDistance and each object's distance to v; an empty array returns
	/// minDistance unchanged.
	/// </summary>
	private float SearchDes(GameObject[] objs, Vector3 v, float minDistance){
		for (int i = 0; i < objs.Length; i++) {
			float dist = Vector3.Distance (objs [i].transform.position, v);
			if (dist < minDistance) {
				minDistance = dist;
			}
		}
		return minDistance;
	}
}
