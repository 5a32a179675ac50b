/*
 * Runs the hub scene. Start loads saved progress from GlobalInfo into the texts, gauges and
 * buttons, lays out the main planet screen and begins with a black overlay. Each frame Update
 * handles the back key, the fade, camera orbiting and touch input. Screen switches are two-step: a
 * public handler stores a negative target in screenMode and starts a fade-out, then ProcFade calls
 * SetScreen once the overlay is fully black, and SetScreen lays out the scene and stores the
 * positive mode. Taps on a selected planet lead to GoPlay and the flight. Upgrade and planet item
 * purchases spend GlobalInfo points and are guarded by IsDoubleClick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/// <summary>
/// Start takes the RectTransform, Camera and Animator from this same GameObject, so the script must
/// sit on the camera object. It also registers itself as GlobalInfo.mainCtrl.
/// </summary>
public class MainController : MonoBehaviour
{
    /// <summary>
    /// SetPlanetActive never touches index 0. Indices 2 and 3 stay hidden until stageCurrentLv[1]
    /// and stageCurrentLv[2] reach 3.
    /// </summary>
    public List<GameObject> planets;
    public Renderer backgroundRenderer;

    /// <summary>
    /// Multiplies the Mouse X and Mouse Y axis deltas into offsetX and offsetY. offsetX then shifts
    /// the background texture horizontally.
    /// </summary>
    public float scrollSpeed;

    public Text seed1PointText;
    public Text seed2PointText;
    public Text seed3PointText;

    public Text seed1TimeText;
    public Text seed2TimeText;
    public Text seed3TimeText;

    public Text seed1NumRoseText;
    public Text seed2NumRoseText;
    public Text seed3NumRoseText;

    public Text rosePointText;
    public Text starPointText;

    /// <summary>
    /// Each gauge, price text and button triple is passed together to its GlobalInfo getter, once
    /// at Start and again after every level-up.
    /// </summary>
    public GameObject charLvGauge;
    public GameObject flyingTimeLvGauge;
    public GameObject incTimerLvGauge;
    public GameObject transTimeLvGauge;
    public GameObject detoxTimeLvGauge;

    public Text charLvPriceTxt;
    public Text flyingPriceTxt;
    public Text incTimerPriceTxt;
    public Text transTimePriceTxt;
    public Text detoxTimePriceTxt;

    public Button charLvBtn;
    public Button flyingTimeLvBtn;
    public Button incTimerLvBtn;
    public Button transTimeLvBtn;
    public Button detoxTimeLvBtn;

    /// <summary>
    /// Toggles are grouped five per planet: BuyPlanetItem reads group n at indices n*5 to n*5+4.
    /// planetItemObjs is parallel by index.
    /// </summary>
    public Toggle[] planetItemBtns;

    public GameObject shootingStarObj;
    public Transform backgroundTransform;

    public GameObject planeObj;
    public GameObject playerObj;
    public Transform mainPlanetTransform;
    public Image fadeImg;
    public GameObject canvasControllerObj;

    public GameObject[] planetItemObjs;

    /// <summary>
    /// A planet's selection circle appears on the first tap of that planet. It is hidden again when
    /// the planet is entered or when ProcFade switches to any screen other than home.
    /// </summary>
    public GameObject snakePlanetCircle;
    public GameObject oceanPlanetCircle;
    public GameObject oceanPlanetGrayCircle;
    public GameObject mazePlanetCircle;
    public GameObject mazePlanetGrayCircle;
    public GameObject dummyPlanetCircle;
    public GameObject mainPlanetCircle;

    public GameObject planetTitleObj;

    public GameObject snakePlanetFox;
    public GameObject oceanPlanetFox;
    public GameObject mazePlanetFox;

    public Sprite maxBtn;

    public AudioSource audioSource;
    public AudioClip btnClickAudio;

    public PlayerAnim playerAnim;
    public Animation playerAnimation;

    public GameObject oceanPlanetGray;
    public GameObject mazePlanetGray;

    /// <summary>
    /// SetCharDecos indexes up to 9, so this array needs at least ten entries.
    /// </summary>
    public GameObject[] charDecos;

    public Sprite[] tutorialImgsEng;
    public Sprite[] tutorialImgsKor;

    public GameObject[] tutorialFingerObjs;
    public Vector3[] tutorialFingerPos;

    public GameObject planetObjs;
    public GameObject itemObjs;
    public GameObject roseGardenItems;

    public GameObject touchEffect;

    RectTransform cameraRectTransform;
    float inputMouseX;
    float inputMouseY;
    /// <summary>
    /// Accumulates horizontal drag. Every SetScreen case resets it to zero, so the background
    /// offset restarts with each screen.
    /// </summary>
    float offsetX;
    float offsetY;

    /// <summary>
    /// Press position, used both for the drag threshold and for the right-side no-drag zone in the
    /// shop modes.
    /// </summary>
    Vector3 touchDownPos;
    /// <summary>
    /// Once true, Update skips touch handling entirely. isGoToCamera latches the one-time hand-off
    /// to the player controller.
    /// </summary>
    bool isOnPlane;
    bool isGoToCamera;

    /// <summary>
    /// Becomes true only after the pointer moves 0.3 inch from touchDownPos. A release after that
    /// starts inertia instead of being treated as a tap.
    /// </summary>
    bool doMouseDrag;

    Camera mainCamera;

    float xOffset = (float)Screen.width / 8;
    float yOffset = (float)Screen.height / 6;

    /// <summary>
    /// fades is the alpha of the black overlay, kept between 0 and 1. It changes by 2 per second,
    /// so each half of a transition takes about half a second.
    /// </summary>
    bool isFadeOut;
    float fades;

    // 1: main planet, 2: char shop, 3: planet shop, 4: rose garden (negative: switching to that screen)
    int screenMode;
    Animator anim;

    /// <summary>
    /// Captured in Start before the first SetScreen moves anything. The screen cases restore from
    /// these values.
    /// </summary>
    Vector3 playerDefaultPos;
    Quaternion playerDefaultRot;
    Vector3 cameraDefaultPos;
    Quaternion cameraDefaultRot;

    MainPlayerCtrl mainPlayerCtrl;
    MainCanvasCtrl canvasCtrl;
    /// <summary>
    /// Blocks drag rotation until the next press. It is set by a press on the right side of the
    /// screen in modes 2 and 3, and by the shop entry handlers.
    /// </summary>
    bool avoidTouch;

    /// <summary>
    /// These are allocated once and reused for every UI raycast, at both press and release.
    /// </summary>
    PointerEventData pointerData;
    List<RaycastResult> results;

    /// <summary>
    /// Record the UI button found under the press, when it was pressed and where. Touch2dObjs
    /// compares these against the release.
    /// </summary>
    GameObject touchBtn;
    float touchTime;
    Vector3 touchPosition;

    /// <summary>
    /// aroundVector is the axis of the last drag rotation, which the inertia step in Update reuses.
    /// cameraRotateValue is the inertia speed in degrees per second.
    /// </summary>
    Vector3 aroundVector;
    float cameraRotateValue;
    /// <summary>
    /// The planet's rotation at Start, restored by every screen layout.
    /// </summary>
    Quaternion mainPlanetRotation;
    Quaternion targetMainPlanetRot;
    /// <summary>
    /// True while the planet shop is auto-turning toward an item. It is cleared when both the
    /// planet and the camera arrive, or on a new press.
    /// </summary>
    bool isTurnMainPlanet;

    void Start()
    {
        // Caps rendering at 40 frames per second. The per-frame inertia decay and the shooting
        // star chance are tied to the frame count.
        Application.targetFrameRate = 40;
        cameraRectTransform = GetComponent<RectTransform>();
        pointerData = new PointerEventData(EventSystem.current);
        results = new List<RaycastResult>();

        // SetScreen reads GlobalInfo.mainCtrl.planetItemObjs, so this registration must happen
        // before SetScreen runs below.
        GlobalInfo.mainCtrl = this;

        GlobalInfo.maxBtn = maxBtn;

        mainCamera = GetComponent<Camera>();

        anim = GetComponent<Animator>();

        mainPlayerCtrl = playerObj.GetComponent<MainPlayerCtrl>();
        canvasCtrl = canvasControllerObj.GetComponent<MainCanvasCtrl>();

        canvasCtrl.HideAll();

        // stageCurrentLv must be loaded before SetScreen, because SetPlanetActive reads it to
        // decide which planets are unlocked.
        GlobalInfo.GetStageCurrentLv();
        GlobalInfo.GetSeed1Point(seed1PointText);
        GlobalInfo.GetSeed2Point(seed2PointText);
        GlobalInfo.GetSeed3Point(seed3PointText);
        GlobalInfo.GetSeed1TimeRose(seed1TimeText, seed1NumRoseText);
        GlobalInfo.GetSeed2TimeRose(seed2TimeText, seed2NumRoseText);
        GlobalInfo.GetSeed3TimeRose(seed3TimeText, seed3NumRoseText);
        GlobalInfo.GetRosePoint(rosePointText);
        GlobalInfo.GetStarPoint(starPointText);

        GlobalInfo.GetCharLv(charLvGauge, charLvBtn, charLvPriceTxt);
        GlobalInfo.GetFlyTimeLv(flyingTimeLvGauge, flyingTimeLvBtn, flyingPriceTxt);
        GlobalInfo.GetTimerLv(incTimerLvGauge, incTimerLvBtn, incTimerPriceTxt);
        GlobalInfo.GetTransTimeLv(transTimeLvGauge, transTimeLvBtn, transTimePriceTxt);
        GlobalInfo.GetDetoxTimeLv(detoxTimeLvGauge, detoxTimeLvBtn, detoxTimePriceTxt);

        GlobalInfo.GetPlanetItemsInfo(planetItemObjs, planetItemBtns);

        // Any step other than -1 loads the tutorial images for the system language: Korean gets
        // its own set, every other language gets the English set. isTutorialOn still starts false
        // either way.
        GlobalInfo.GetTutorialStep();
        if(GlobalInfo.tutorialStep != -1)
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean:
                    GlobalInfo.LoadTutorialImgs(tutorialImgsKor);
                    break;
                default:
                    GlobalInfo.LoadTutorialImgs(tutorialImgsEng);
                    break;
            }

            GlobalInfo.isTutorialOn = false;
        }

        // The scene starts fully black and not fading out, so ProcFade fades in from the first
        // frame.
        isFadeOut = false;
        fades = 1f;
        fadeImg.color = new Color(0, 0, 0, fades);

        playerDefaultPos = playerObj.transform.position;
        playerDefaultRot = playerObj.transform.rotation;
        cameraDefaultPos = transform.position;
        cameraDefaultRot = transform.rotation;

        mainPlanetRotation = mainPlanetTransform.rotation;

        // Calling SetScreen directly with -1 lays out the main screen at once without waiting for
        // a fade-out. SetScreen then sets screenMode to 1.
        screenMode = -1;

        cameraRotateValue = 0;
        SetScreen();

        SetCharDecos();
    }

    /// <summary>
    /// 25 rotations in five groups of five, indexed by CharShopBtnClick as item*5 + level - 1. For
    /// example, item 2 with timerLv 3 gives index 12, which is Euler(0, 0, 100). Group 0 is all
    /// identity.
    /// </summary>
    Quaternion[] mainPlanetRot = new Quaternion[]{Quaternion.Euler(0f, 0f, 0f),
        Quaternion.Euler(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f),
        Quaternion.Euler(-50f, 0f, 0f), Quaternion.Euler(-75f, 0f, 0f), Quaternion.Euler(-100f, 0f, 0f), Quaternion.Euler(-125f, 0f, 0f), Quaternion.Euler(-150f, 0f, 0f),
        Quaternion.Euler(0f, 0f, 50f), Quaternion.Euler(0f, 0f, 75f), Quaternion.Euler(0f, 0f, 100f), Quaternion.Euler(0f, 0f, 125f), Quaternion.Euler(0f, 0f, 150f),
        Quaternion.Euler(0f, 0f, -50f), Quaternion.Euler(0f, 0f, -75f), Quaternion.Euler(0f, 0f, -100f), Quaternion.Euler(0f, 0f, -125f), Quaternion.Euler(0f, 0f, -150f),
        Quaternion.Euler(50f, 0f, 0f), Quaternion.Euler(75f, 0f, 0f), Quaternion.Euler(100f, 0f, 0f), Quaternion.Euler(125f, 0f, 0f), Quaternion.Euler(150f, 0f, 0f) };


    /// <summary>
    /// 40 rotations in eight groups of five, where the last two of each group are identity.
    /// SetMainPlanetRotation uses the index directly.
    /// </summary>
    Quaternion[] planetItemRot = new Quaternion[]{Quaternion.Euler(-34, 21, -65), Quaternion.Euler(-198, -161, 7), Quaternion.Euler(-72, 45, -02), Quaternion.Euler(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f),
        Quaternion.Euler(9, -22, -11), Quaternion.Euler(9, -22, -11), Quaternion.Euler(9, -22, -11), Quaternion.Euler(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f),
        Quaternion.Euler(134, -65, -38), Quaternion.Euler(-130, 38, 61), Quaternion.Euler(20, -13, -64), Quaternion.Euler(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f),
        Quaternion.Euler(-42, 55, -71), Quaternion.Euler(-55, -35, 47), Quaternion.Euler(-05, -85, -103), Quaternion.Euler(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f),
        Quaternion.Euler(-84, -58, 00), Quaternion.Euler(167, -50, 03), Quaternion.Euler(56, -31, -98), Quaternion.Euler(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f),
        Quaternion.Euler(-06, 66, 141), Quaternion.Euler(-06, 66, 141), Quaternion.Euler(-06, 66, 141), Quaternion.Euler(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f),
        Quaternion.Euler(195, 71, 33), Quaternion.Euler(-53, 117, -75), Quaternion.Euler(-02, 115, 124), Quaternion.Euler(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f),
        Quaternion.Euler(-05, 15, 88),  Quaternion.Euler(08, 67, -95), Quaternion.Euler(55, 24, 130), Quaternion.Euler(0f, 0f, 0f), Quaternion.Euler(0f, 0f, 0f) };


    void Update()
    {
        // On the Escape key, shows a native confirm dialog in Korean or English. Its confirm
        // callback quits the app and its cancel callback does nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean:
                    TheNextFlow.UnityPlugins.MobileNativePopups.OpenAlertDialog("종료", "게임을 종료하시겠습니까?", "예", "아니요",
                    delegate { AppExit(); }, delegate { });
                    break;
                default:
                    TheNextFlow.UnityPlugins.MobileNativePopups.OpenAlertDialog("Exit", "Do you want to exit the game?", "Yes", "No",
                    delegate { AppExit(); }, delegate { });
                    break;
            }
        }

        // Called every frame with the current mode, including the negative values used during
        // transitions.
        canvasCtrl.ShowTutorial(screenMode);


        ProcFade();


        // move camera -1
        if (screenMode == 1 && !doMouseDrag)
        {
            // On the main screen when not dragging, the camera orbits the origin whenever the
            // quaternion x component exceeds 0.01. The speed is proportional to that component: x
            // of 0.1 gives 40 degrees per second.
            if (Mathf.Abs(cameraRectTransform.rotation.x) > 0.01f)
            {
                // The rotation axis is perpendicular to both the camera's vertical component and
                // its full position.
                Vector3 vectorAB = new Vector3(0, cameraRectTransform.position.y, 0);
                Vector3 aroundTestV = Vector3.Cross(vectorAB, cameraRectTransform.position);
                transform.RotateAround(Vector3.zero, aroundTestV, Mathf.Abs(cameraRectTransform.rotation.x) * Time.deltaTime * 400);
            }
        }



        // rotate main planet - 2, 3
        if (screenMode == 2 && Quaternion.Angle(mainPlanetTransform.rotation, targetMainPlanetRot) > 2)
        {
            // Each frame this closes a fixed fraction of the remaining angle, easing in, and stops
            // once within 2 degrees.
            mainPlanetTransform.rotation = Quaternion.Slerp(mainPlanetTransform.rotation, targetMainPlanetRot, 3f * Time.deltaTime);
        }
        // The planet shop turn has two parts: the planet slerps to within 1 degree, and the camera
        // orbits back toward the shop camera position. isTurnMainPlanet clears only when both have
        // arrived.
        if (screenMode == 3 && isTurnMainPlanet)
        {
            bool doneMove = false;
            if (Quaternion.Angle(mainPlanetTransform.rotation, targetMainPlanetRot) > 1)
            {
                mainPlanetTransform.rotation = Quaternion.Slerp(mainPlanetTransform.rotation, targetMainPlanetRot, 3f * Time.deltaTime);
            }
            else
            {
                doneMove = true;
            }

            float angleAmount3 = Vector3.Angle(transform.position, cameraDefaultPos + new Vector3(15, 1.5f, 0));
            if (angleAmount3 > 1)
            {
                // The speed is twice the remaining angle per second. For example, 30 degrees off
                // starts at 60 degrees per second and slows as the angle shrinks.
                transform.RotateAround(Vector3.zero, Vector3.Cross(transform.position, cameraDefaultPos + new Vector3(15, 1.5f, 0)), angleAmount3 * Time.deltaTime * 2f);
            }
            else if (doneMove)
            {
                isTurnMainPlanet = false;
            }
        }

        // rotate camera
        if (cameraRotateValue > 1)
        {
            // Inertia after a drag release: the rotation uses the last drag axis, and the speed is
            // multiplied by 0.9 per frame. Starting from 100, it falls to 1 or below after 44
            // frames, about 1.1 seconds at 40 fps.
            transform.RotateAround(Vector3.zero, aroundVector, cameraRotateValue * Time.deltaTime);

            // rotate left,right only on 1
            if (screenMode == 1)
            {
                // On the main screen the roll is forced to zero, so orbiting never tilts the
                // horizon.
                transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, 0f);
            }

            backgroundRenderer.material.mainTextureOffset = new Vector2(offsetX, 0f);
            cameraRotateValue *= .9f;
        }


        // A 0.5% chance per frame is about one shooting star every 5 seconds at 40 fps. Each one
        // spawns one unit toward negative z from the background, offset up to 10 in x and y,
        // tilted 5 to 20 degrees and scaled 0.3 to 1.
        if (UnityEngine.Random.Range(0f, 1f) < .005f)
        {
            Vector3 pos = backgroundTransform.position + Vector3.back;
            float offX = UnityEngine.Random.Range(-10f, 10f);
            float offY = UnityEngine.Random.Range(-10f, 10f);
            pos += new Vector3(offX, offY, 0);

            GameObject shootingStar = Instantiate(shootingStarObj, pos, Quaternion.Euler(0, 0, UnityEngine.Random.Range(5f, 20f)));
            float rangeScale = UnityEngine.Random.Range(0.3f, 1f);
            shootingStar.transform.localScale *= rangeScale;
        }

        // During flight, touch is ignored. Once the plane is within 45 degrees of the player's
        // start direction, the player controller is told once to go to the camera.
        if (isOnPlane)
        {
            if (isGoToCamera)
                return;

            float angleAmount = Vector3.Angle(planeObj.transform.position, playerDefaultPos);
            if (angleAmount < 45f)
            {
                mainPlayerCtrl.goToCamera = true;
                isGoToCamera = true;
            }
        }
        else
        {
            ProcTouch();
        }
    }

    void ProcFade()
    {
        // Fade-out phase. SetScreen fires only when the alpha reaches 1 and the target mode is
        // negative.
        if (isFadeOut && fades < 1)
        {
            fades += Time.deltaTime * 2f;

            if (fades >= 1 && screenMode < 0)
            {
                fades = 1;
                isFadeOut = false;

                // Switching to any target other than home hides all selection circles, destroys
                // the first planet title child and resets enableTitlePlanet to -2, clearing the
                // planet choice.
                if (screenMode != -1)
                {
                    mainPlanetCircle.SetActive(false);
                    snakePlanetCircle.SetActive(false);
                    oceanPlanetCircle.SetActive(false);
                    oceanPlanetGrayCircle.SetActive(false);
                    mazePlanetCircle.SetActive(false);
                    mazePlanetGrayCircle.SetActive(false);
                    dummyPlanetCircle.SetActive(false);

                    if (planetTitleObj.transform.childCount > 0)
                    {
                        Destroy(planetTitleObj.transform.GetChild(0).gameObject);
                    }

                    GlobalInfo.enableTitlePlanet = -2;
                }

                // SetScreen turns the negative mode positive. With isFadeOut now false, the
                // following frames fade back in.
                SetScreen();
            }

            fadeImg.color = new Color(0, 0, 0, fades);
        }
        else if (!isFadeOut && fades > 0)
        {
            // Fade-in phase. When the alpha reaches 0 on the main screen, the main planet circle
            // is shown.
            fades -= Time.deltaTime * 2f;

            if (fades < 0)
            {
                fades = 0;

                if (screenMode == 1)
                {
                    mainPlanetCircle.SetActive(true);
                }
            }

            fadeImg.color = new Color(0, 0, 0, fades);
        }
    }

    void ProcTouch()
    {
        // check for mouse position input

        // lets the user rotate the camera with mouse position
        if (Input.GetMouseButtonDown(0))
        {
            // A new press cancels the planet shop auto-turn, so the user's drag takes over.
            if (screenMode == 3 && isTurnMainPlanet)
            {
                isTurnMainPlanet = false;
            }


            // The loop keeps the last match tagged ShopListBtn or EtcBtn, not the first. touchBtn
            // stays null when no tagged UI object is under the pointer.
            touchBtn = null;
            pointerData.position = Input.mousePosition;
            EventSystem.current.RaycastAll(pointerData, results);
            if (results.Count != 0)
            {
                for (int i = 0; i < results.Count; i++)
                {
                    if (results[i].gameObject.tag == "ShopListBtn" || results[i].gameObject.tag == "EtcBtn")
                    {
                        touchBtn = results[i].gameObject;
                        touchTime = Time.time;
                        touchPosition = Input.mousePosition;
                    }
                }
            }

            avoidTouch = false;
            touchDownPos = Input.mousePosition;

            // In the shops, a press with x greater than 0.6 of the screen width does not drag. For
            // example, on a 1080-pixel-wide screen that is x > 648.
            if (screenMode == 2 || screenMode == 3)
            {
                if (touchDownPos.x > Screen.width * 0.6f)
                {
                    avoidTouch = true;
                }
            }

            doMouseDrag = false;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // A release after a drag only starts inertia at 100 and hides tutorial step 0. No tap
            // handling follows.
            if (doMouseDrag)
            {
                if (GlobalInfo.isTutorialOn)
                {
                    if (GlobalInfo.tutorialStep == 0)
                    {
                        canvasCtrl.HideTutorial();
                    }
                }

                cameraRotateValue = 100;
                doMouseDrag = false;
                return;
            }

            // A tap spawns the touch effect under the canvas at the pointer position.
            Instantiate(touchEffect, Input.mousePosition, Quaternion.Euler(0f, 0f, 0f), canvasControllerObj.transform);

            if (GlobalInfo.isTutorialOn)
            {
                if (GlobalInfo.tutorialStep == 2 || GlobalInfo.tutorialStep == 9 || GlobalInfo.tutorialStep == 10)
                {
                    canvasCtrl.HideTutorial();
                }
            }

            // If no tagged button was under the press, the tap goes to the 3D raycast. Otherwise
            // the UI is checked again at release.
            if (touchBtn == null)
            {
                Touch3dObjs();
            }
            else
            {
                Touch2dObjs();
            }
        }
        else if (Input.GetMouseButton(0))
        {
            if (avoidTouch) // 입력방지 구간
                return;

            if (!doMouseDrag)
            {
                // The threshold is 0.3 inch in pixels, so at 400 dpi it is 120 pixels. If
                // Screen.dpi reports 0, any movement starts a drag.
                float d = Vector3.Distance(touchDownPos, Input.mousePosition);
                if (d < .3f * Screen.dpi)
                {
                    return;
                }

                doMouseDrag = true;
            }

            // In the rose garden, drags are still recognized, so a release is not a tap, but they
            // never rotate the camera.
            if (screenMode == 4)
            {
                return;
            }

            // In the character shop vertical input is zeroed, so dragging orbits only
            // horizontally.
            inputMouseX = Input.GetAxis("Mouse X");
            offsetX += inputMouseX * scrollSpeed;
            if (screenMode != 2)
            {
                inputMouseY = Input.GetAxis("Mouse Y");
                offsetY += inputMouseY * scrollSpeed;
            }
            else
            {
                inputMouseY = 0;
            }

            // Limits pitch on the main screen. For an angle in (10, 180], negative Y input is
            // dropped. For an angle in (180, 350), positive Y input is dropped. For example, at 25
            // degrees only input that moves back toward 10 is kept.
            if (screenMode == 1)
            {
                if (transform.localRotation.eulerAngles.x > 10)
                {
                    if (transform.localRotation.eulerAngles.x <= 180 && inputMouseY < 0)
                    {
                        inputMouseY = 0;
                    }
                }
                if (transform.localRotation.eulerAngles.x > 180)
                {
                    if (transform.localRotation.eulerAngles.x < 350 && inputMouseY > 0)
                    {
                        inputMouseY = 0;
                    }
                }
            }


            // The drag vector is turned into world space. Crossing it with the camera position
            // gives an orbit axis, and the camera rotates about the origin by twice the drag
            // length in degrees. The axis is stored for inertia.
            Vector3 axisV = new Vector3(inputMouseX, inputMouseY, 0);
            axisV = transform.rotation * axisV;
            aroundVector = Vector3.Cross(axisV, transform.position);

            transform.RotateAround(Vector3.zero, aroundVector, axisV.magnitude * 2);

            // rotate left,right only on 1
            if (screenMode == 1)
            {
                transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, 0f);
            }

            backgroundRenderer.material.mainTextureOffset = new Vector2(offsetX, 0f);
        }
    }

    /// <summary>
    /// Reassigns the clip each time before playing the button click sound.
    /// </summary>
    void BtnClickAudioPlay()
    {
        audioSource.clip = btnClickAudio;
        audioSource.Play();
    }

    void Touch3dObjs()
    {
        // Ray into the scene up to 200 units. Each planet is recognized by its GameObject name.
        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 200f))
        {
            // Planet taps are ignored while the Animator's isZoomIn flag is true.
            bool isZoomIn = anim.GetBool("isZoomIn");

            if (!isZoomIn)
            {
                GameObject hitObj = hit.transform.gameObject;
                // On a first tap the planet's circle and fox are shown. When
                // GlobalInfo.enableTitlePlanet already equals the planet's number (1 snake, 2
                // ocean, 3 maze), the tap hides the circle and calls GoPlay.
                if (hitObj.name == "SnakePlanet")
                {
                    BtnClickAudioPlay();
                    if (GlobalInfo.enableTitlePlanet == 1)
                    {
                        // The snake planet also drives the tutorial: step 3 is hidden when
                        // entering and step 1 when selecting.
                        canvasCtrl.ShowTutorial(screenMode);
                        if (GlobalInfo.isTutorialOn)
                        {
                            if (GlobalInfo.tutorialStep == 3)
                            {
                                canvasCtrl.HideTutorial();
                            }
                        }
                        snakePlanetCircle.SetActive(false);
                        GoPlay(1);
                    }
                    else
                    {
                        if (GlobalInfo.isTutorialOn)
                        {
                            if (GlobalInfo.tutorialStep == 1)
                            {
                                canvasCtrl.HideTutorial();
                            }
                        }

                        snakePlanetCircle.SetActive(true);
                        snakePlanetFox.SetActive(true);
                    }
                }
                else if (hitObj.name == "OceanPlanet")
                {
                    BtnClickAudioPlay();

                    if (GlobalInfo.enableTitlePlanet == 2)
                    {
                        oceanPlanetCircle.SetActive(false);
                        GoPlay(2);
                    }
                    else
                    {
                        oceanPlanetCircle.SetActive(true);
                        oceanPlanetFox.SetActive(true);
                    }
                }
                else if (hitObj.name == "OceanPlanetGray")
                {
                    // The gray planets and the dummy only show their circle and can never be
                    // entered.
                    BtnClickAudioPlay();

                    oceanPlanetGrayCircle.SetActive(true);
                }
                else if (hitObj.name == "MazePlanet")
                {
                    BtnClickAudioPlay();

                    if (GlobalInfo.enableTitlePlanet == 3)
                    {
                        mazePlanetCircle.SetActive(false);
                        GoPlay(3);
                    }
                    else
                    {
                        mazePlanetCircle.SetActive(true);
                        mazePlanetFox.SetActive(true);
                    }
                }
                else if (hitObj.name == "MazePlanetGray")
                {
                    BtnClickAudioPlay();

                    mazePlanetGrayCircle.SetActive(true);
                }
                else if (hitObj.name == "DummyPlanet")
                {
                    BtnClickAudioPlay();
                    dummyPlanetCircle.SetActive(true);
                }
                else if (!mainPlanetCircle.activeSelf && screenMode == 1)
                {
                    // A hit on anything else, or no hit at all, brings the main planet circle back
                    // on the main screen.
                    mainPlanetCircle.SetActive(true);
                }
            }
        }
        else if (!mainPlanetCircle.activeSelf && screenMode == 1)
        {
            mainPlanetCircle.SetActive(true);
        }
    }

    void Touch2dObjs()
    {
        // A click fires only if the release is over the same ShopListBtn as the press, within 0.5
        // seconds. The pointer must have moved, but less than 0.3 inch: for example, 20 pixels at
        // 400 dpi after 0.3 seconds invokes the click. An identical position or a late release
        // cancels it.
        pointerData.position = Input.mousePosition;
        EventSystem.current.RaycastAll(pointerData, results);
        if (results.Count != 0)
        {
            for (int i = 0; i < results.Count; i++)
            {
                if (results[i].gameObject.tag == "ShopListBtn")
                {
                    if (touchBtn == results[i].gameObject)
                    {
                        if (Time.time - touchTime > 0.5f || touchPosition == Input.mousePosition || Vector3.Distance(touchPosition, Input.mousePosition) > .3f * Screen.dpi)
                        {
                            touchBtn = null;
                            break;
                        }

                        Button btn = results[i].gameObject.GetComponent<Button>();
                        // A non-interactable button leaves touchBtn set, and the loop keeps
                        // looking.
                        if (btn != null && btn.interactable)
                        {
                            touchBtn = null;
                            btn.onClick.Invoke();
                            break;
                        }
                    }
                }
                else if (results[i].gameObject.tag == "EtcBtn")
                {
                    // An EtcBtn hit only clears touchBtn and stops; nothing is invoked here.
                    touchBtn = null;
                    break;
                }
            }
        }
    }



    void SetScreen()
    {
        // Each case sets this component's rotateSpeed: 2 on the main screen, 0 elsewhere.
        PlanetRotation planetRot = mainPlanetTransform.GetComponent<PlanetRotation>();

        // Only negative targets have cases. Called while screenMode is already positive, this
        // method changes nothing.
        switch (screenMode)
        {
            case -1: // main planet

                // Main screen: Animator on, the player runs at its default pose, the camera
                // returns to default with FOV 22, and the planet items are refreshed through
                // GlobalInfo.
                anim.enabled = true;
                SetPlanetActive(true);
                mainPlayerCtrl.doPlayerStop = false;
                canvasCtrl.ScreenMode1();

                offsetX = offsetY = 0;
                mainPlanetTransform.rotation = mainPlanetRotation;

                playerAnimation.clip = playerAnim.run;
                playerAnimation.Play();
                playerObj.transform.position = playerDefaultPos;
                playerObj.transform.rotation = playerDefaultRot;
                transform.position = cameraDefaultPos;
                transform.rotation = cameraDefaultRot;
                GlobalInfo.GetPlanetItemObjs(GlobalInfo.mainCtrl.planetItemObjs);
                planetObjs.SetActive(true);
                itemObjs.SetActive(false);
                roseGardenItems.SetActive(true);

                screenMode = 1;
                mainCamera.fieldOfView = 22f;

                planetRot.rotateSpeed = 2f;




                break;

            case -2: // char shop

                // Character shop: the Animator is off and the player is stopped in a fixed pose.
                // The camera is offset from default with FOV 4, and the item objects replace the
                // planets. The turn target resets to identity.
                anim.enabled = false;
                SetPlanetActive(false);
                mainPlayerCtrl.doPlayerStop = true;
                canvasCtrl.ScreenMode2();

                offsetX = offsetY = 0;
                mainPlanetTransform.rotation = mainPlanetRotation;
                playerAnimation.clip = playerAnim.inShop;
                playerAnimation.Play();
                playerObj.transform.position = new Vector3(0, 7.47f, 0);
                playerObj.transform.rotation = Quaternion.Euler(-5f, -50f, 0);
                transform.position = cameraDefaultPos + new Vector3(3, 10, 0);
                transform.rotation = cameraDefaultRot;

                planetObjs.SetActive(false);
                itemObjs.SetActive(true);
                roseGardenItems.SetActive(false);

                screenMode = 2;
                mainCamera.fieldOfView = 4f;
                planetRot.rotateSpeed = 0f;

                targetMainPlanetRot = mainPlanetRot[0];

                if (GlobalInfo.isTutorialOn)
                {
                    if (GlobalInfo.tutorialStep == 21)
                    {
                        canvasCtrl.HideTutorial();
                    }
                }
                break;

            case -3: // planet shop

                // Planet shop: the camera goes to the same offset position that the Update planet
                // shop turn steers back to. The turn stays off until SetMainPlanetRotation is
                // called.
                anim.enabled = false;
                SetPlanetActive(false);
                mainPlayerCtrl.doPlayerStop = false;
                canvasCtrl.ScreenMode3();

                offsetX = offsetY = 0;
                mainPlanetTransform.rotation = mainPlanetRotation;
                playerObj.transform.position = playerDefaultPos;
                playerObj.transform.rotation = playerDefaultRot;
                transform.position = cameraDefaultPos + new Vector3(15, 1.5f, 0);
                transform.rotation = cameraDefaultRot;

                planetObjs.SetActive(true);
                itemObjs.SetActive(false);
                roseGardenItems.SetActive(true);

                screenMode = 3;
                mainCamera.fieldOfView = 18;
                planetRot.rotateSpeed = 0f;
                isTurnMainPlanet = false;

                if (GlobalInfo.isTutorialOn)
                {
                    if (GlobalInfo.tutorialStep == 16)
                    {
                        canvasCtrl.HideTutorial();
                    }
                }
                break;

            case -4: // roosegardens

                // Rose garden: a fixed camera pose with FOV 5, and only the rose garden items are
                // visible.
                anim.enabled = true;
                SetPlanetActive(false);
                mainPlayerCtrl.doPlayerStop = false;
                canvasCtrl.ScreenMode4();

                offsetX = offsetY = 0;
                mainPlanetTransform.rotation = mainPlanetRotation;
                transform.position = new Vector3(61, -10, -60);
                transform.rotation = Quaternion.Euler(-10, -45, 0);

                planetObjs.SetActive(false);
                itemObjs.SetActive(false);
                roseGardenItems.SetActive(true);

                screenMode = 4;
                mainCamera.fieldOfView = 5;
                planetRot.rotateSpeed = 0f;

                if (GlobalInfo.isTutorialOn)
                {
                    if (GlobalInfo.tutorialStep == 11)
                    {
                        canvasCtrl.HideTutorial();
                    }
                }

                break;
        }
    }

    public void GoPlay(int id)
    {
        // -2 clears the planet selection, the same value ProcFade uses.
        GlobalInfo.enableTitlePlanet = -2; // reset choice

        // The id stored in mapID is 1, 2 or 3 when coming from Touch3dObjs.
        GlobalInfo.mapID = id;
        OnPlane();
    }

    void OnPlane()
    {
        // Starts the flight: the flying animation plays, the plane is shown, all UI is hidden,
        // speed is set to 40, and isOnPlane stops all further touch handling.
        playerAnimation.clip = playerAnim.flying;
        playerAnimation.Play();
        planeObj.SetActive(true);
        canvasCtrl.HideAll();

        mainPlayerCtrl.playerSpeed = 40f;
        isOnPlane = true;

        // Pushes the player outward from the planet centre to 1.2 times its distance. For example,
        // 10 units away becomes 12.
        playerObj.transform.position = mainPlanetTransform.position + (playerObj.transform.position - mainPlanetTransform.position) * 1.2f;
    }

    void SetPlanetActive(bool isActive)
    {
        // Index 0 is skipped, so it is never toggled here.
        for (int i = 1; i < planets.Count; i++)
        {
            planets[i].SetActive(isActive);
        }


        // The unlock checks run even when isActive is true. A locked planet stays hidden. Once
        // unlocked, its gray version is hidden; these gray objects are never re-enabled here.
        if (GlobalInfo.stageCurrentLv[1] < 3)
        {
            planets[2].SetActive(false);
        }
        else
        {
            oceanPlanetGray.SetActive(false);
        }

        if (GlobalInfo.stageCurrentLv[2] < 3)
        {
            planets[3].SetActive(false);
        }
        else
        {
            mazePlanetGray.SetActive(false);
        }
    }

    public void ZoomInOut()
    {
        // Toggles between the rose garden and home. From any other mode, including the shops, it
        // targets the rose garden. Both directions fade and hide the title's first child.
        if (screenMode == 4)
        {
            screenMode = -1;
            isFadeOut = true;

            mainPlanetCircle.SetActive(true);
            planetTitleObj.SetActive(true);
            if (planetTitleObj.transform.childCount > 0)
            {
                planetTitleObj.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        else
        {
            screenMode = -4;
            isFadeOut = true;

            mainPlanetCircle.SetActive(false);
            planetTitleObj.SetActive(false);
            if (planetTitleObj.transform.childCount > 0)
            {
                planetTitleObj.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }



    public void GoHome()
    {
        // Fades back to home. Tutorial steps 15, 20 and 23 only hide the current caption. Any
        // other step, or a disabled tutorial, reloads the step, hides the caption, turns the
        // tutorial off and destroys the finger object.
        screenMode = -1;
        isFadeOut = true;



        if (GlobalInfo.isTutorialOn)
        {
            if (GlobalInfo.tutorialStep == 15 || GlobalInfo.tutorialStep == 20 || GlobalInfo.tutorialStep == 23)
            {
                canvasCtrl.HideTutorial();
            }
            else
            {
                GlobalInfo.GetTutorialStep();
                canvasCtrl.tutorialCaptionObj.SetActive(false);
                GlobalInfo.isTutorialOn = false;
                Destroy(canvasCtrl.tutorialFingerObj);
            }
        }
        else
        {
            GlobalInfo.GetTutorialStep();
            canvasCtrl.tutorialCaptionObj.SetActive(false);
            GlobalInfo.isTutorialOn = false;
            Destroy(canvasCtrl.tutorialFingerObj);
        }
    }

    public void GoRoseGarden()
    {
        ZoomInOut();
    }

    public void GoCharatorShop()
    {
        // avoidTouch stops a drag begun by the same press from rotating the camera during the
        // switch.
        avoidTouch = true;
        screenMode = -2;
        isFadeOut = true;

        if (planetTitleObj.transform.childCount > 0)
        {
            planetTitleObj.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    public void GoPlanetShop()
    {
        // Same pattern as GoCharatorShop, targeting the planet shop.
        avoidTouch = true;
        screenMode = -3;
        isFadeOut = true;

        if (planetTitleObj.transform.childCount > 0)
        {
            planetTitleObj.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    public void AppExit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Hides every decoration, then shows the set for charLv. Levels 1 to 3 add pieces from index
    /// 0, and from level 4 the earliest pieces drop out: level 5 shows 2, 4 and 5. Level 0 and
    /// levels above 9 show none.
    /// </summary>
    public void SetCharDecos()
    {
        for (int i = 0; i < charDecos.Length; i++)
        {
            charDecos[i].SetActive(false);
        }

        switch (GlobalInfo.charLv)
        {
            case 1:
                {
                    charDecos[0].SetActive(true);
                    charDecos[1].SetActive(true);
                }
                break;
            case 2:
                {
                    charDecos[0].SetActive(true);
                    charDecos[1].SetActive(true);
                    charDecos[2].SetActive(true);
                }
                break;
            case 3:
                {
                    charDecos[0].SetActive(true);
                    charDecos[1].SetActive(true);
                    charDecos[2].SetActive(true);
                    charDecos[3].SetActive(true);
                }
                break;
            case 4:
                {
                    charDecos[1].SetActive(true);
                    charDecos[2].SetActive(true);
                    charDecos[3].SetActive(true);
                    charDecos[4].SetActive(true);
                }
                break;
            case 5:
                {
                    charDecos[2].SetActive(true);
                    charDecos[4].SetActive(true);
                    charDecos[5].SetActive(true);
                }
                break;
            case 6:
                {
                    charDecos[4].SetActive(true);
                    charDecos[5].SetActive(true);
                    charDecos[6].SetActive(true);
                }
                break;
            case 7:
                {
                    charDecos[4].SetActive(true);
                    charDecos[5].SetActive(true);
                    charDecos[6].SetActive(true);
                    charDecos[7].SetActive(true);
                }
                break;
            case 8:
                {
                    charDecos[4].SetActive(true);
                    charDecos[5].SetActive(true);
                    charDecos[6].SetActive(true);
                    charDecos[7].SetActive(true);
                    charDecos[8].SetActive(true);
                }
                break;
            case 9:
                {
                    charDecos[4].SetActive(true);
                    charDecos[5].SetActive(true);
                    charDecos[6].SetActive(true);
                    charDecos[7].SetActive(true);
                    charDecos[8].SetActive(true);
                    charDecos[9].SetActive(true);
                }
                break;
        }


    }

    public void LvUpChar()
    {
        // The guards run in order: double click, maximum level, then cost. The price comes from
        // the level before the increase, and the points are deducted before the level rises.
        if (IsDoubleClick())
            return;

        if (GlobalInfo.charLv >= GlobalInfo.maxCharLevel)
            return;

        if (GlobalInfo.starPoint < GlobalInfo.GetPayChar(GlobalInfo.charLv))
            return;

        GlobalInfo.SetStarPoint(GlobalInfo.starPoint - GlobalInfo.GetPayChar(GlobalInfo.charLv), starPointText);

        GlobalInfo.SetCharLv(GlobalInfo.charLv + 1);
        GlobalInfo.GetCharLv(charLvGauge, charLvBtn, charLvPriceTxt);
        // Player speed follows the new level. For example, going from level 3 to 4 sets speed 9.
        mainPlayerCtrl.playerSpeed = 5 + GlobalInfo.charLv;

        SetCharDecos();

        if (GlobalInfo.isTutorialOn)
        {
            if (GlobalInfo.tutorialStep == 22)
            {
                canvasCtrl.HideTutorial();
            }
        }
    }

    public void LvUpFlyingTime()
    {
        // Same guard, pay and refresh pattern as LvUpChar, but using GetPay and maxLevel and
        // without changing the player's speed.
        if (IsDoubleClick())
            return;

        if (GlobalInfo.flyTimeLv >= GlobalInfo.maxLevel)
            return;

        if (GlobalInfo.starPoint < GlobalInfo.GetPay(GlobalInfo.flyTimeLv))
            return;

        GlobalInfo.SetStarPoint(GlobalInfo.starPoint - GlobalInfo.GetPay(GlobalInfo.flyTimeLv), starPointText);
        GlobalInfo.SetFlyTimeLv(GlobalInfo.flyTimeLv + 1);
        GlobalInfo.GetFlyTimeLv(flyingTimeLvGauge, flyingTimeLvBtn, flyingPriceTxt);
    }

    public void LvUpIncTimer()
    {
        // Same pattern, for timerLv.
        if (IsDoubleClick())
            return;

        if (GlobalInfo.timerLv >= GlobalInfo.maxLevel)
            return;

        if (GlobalInfo.starPoint < GlobalInfo.GetPay(GlobalInfo.timerLv))
            return;

        GlobalInfo.SetStarPoint(GlobalInfo.starPoint - GlobalInfo.GetPay(GlobalInfo.timerLv), starPointText);
        GlobalInfo.SetTimerLv(GlobalInfo.timerLv + 1);
        GlobalInfo.GetTimerLv(incTimerLvGauge, incTimerLvBtn, incTimerPriceTxt);
    }

    public void LvUpTransTime()
    {
        // Same pattern, for transTimeLv.
        if (IsDoubleClick())
            return;

        if (GlobalInfo.transTimeLv >= GlobalInfo.maxLevel)
            return;

        if (GlobalInfo.starPoint < GlobalInfo.GetPay(GlobalInfo.transTimeLv))
            return;

        GlobalInfo.SetStarPoint(GlobalInfo.starPoint - GlobalInfo.GetPay(GlobalInfo.transTimeLv), starPointText);
        GlobalInfo.SetTransTimeLv(GlobalInfo.transTimeLv + 1);
        GlobalInfo.GetTransTimeLv(transTimeLvGauge, transTimeLvBtn, transTimePriceTxt);
    }

    public void LvUpDetoxTime()
    {
        // Same pattern, for detoxTimeLv.
        if (IsDoubleClick())
            return;

        if (GlobalInfo.detoxTimeLv >= GlobalInfo.maxLevel)
            return;

        if (GlobalInfo.starPoint < GlobalInfo.GetPay(GlobalInfo.detoxTimeLv))
            return;

        GlobalInfo.SetStarPoint(GlobalInfo.starPoint - GlobalInfo.GetPay(GlobalInfo.detoxTimeLv), starPointText);
        GlobalInfo.SetDetoxTimeLv(GlobalInfo.detoxTimeLv + 1);
        GlobalInfo.GetDetoxTimeLv(detoxTimeLvGauge, detoxTimeLvBtn, detoxTimePriceTxt);
    }

    public void BuyPlanetItem(int n)
    {
        if (IsDoubleClick())
            return;

        // Steps 16 to 18 jump to 19 even when the tutorial is off.
        if (GlobalInfo.tutorialStep == 16 || GlobalInfo.tutorialStep == 17 || GlobalInfo.tutorialStep == 18)
        {
            GlobalInfo.tutorialStep = 19;
        }

        if (GlobalInfo.isTutorialOn)
        {
            if (GlobalInfo.tutorialStep == 19)
            {
                canvasCtrl.HideTutorial();
            }
        }

        // Tries the five toggles of group n; for example, n = 2 covers indices 10 to 14. A null
        // toggle ends the whole purchase. An unaffordable item is skipped, and the later ones are
        // still tried.
        for (int i = 0; i < 5; i++)
        {
            int idx = n * 5 + i;
            if (planetItemBtns[idx] == null)
                return;

            if (planetItemBtns[idx].isOn)
            {
                if (GlobalInfo.rosePoint < GlobalInfo.planetItemPay[idx])
                    continue;

                GlobalInfo.SetRosePoint(GlobalInfo.rosePoint - GlobalInfo.planetItemPay[idx], rosePointText);

                GlobalInfo.SetPlanetItemInfo(idx, 1);
                GlobalInfo.GetPlanetItemInfo(idx, GlobalInfo.planetItemPay[idx], planetItemObjs[idx], planetItemBtns[idx]);

                // After a purchase, its neighbours are refreshed too: the previous item (unless it
                // is first in the group) and the next one.
                if (idx % 5 != 0)
                {
                    GlobalInfo.GetPlanetItemInfo(idx - 1, GlobalInfo.planetItemPay[idx - 1], planetItemObjs[idx - 1], planetItemBtns[idx - 1]);
                }
                GlobalInfo.GetPlanetItemInfo(idx + 1, GlobalInfo.planetItemPay[idx + 1], planetItemObjs[idx + 1], planetItemBtns[idx + 1]);
            }
        }
    }

    public void SellPlanetItem(int idx)
    {
        if (IsDoubleClick())
            return;

        // Refunds half of planetItemPay[idx], then marks the item as not owned and refreshes its
        // display.
        GlobalInfo.SetRosePoint(GlobalInfo.rosePoint + (GlobalInfo.planetItemPay[idx] / 2), rosePointText);
        GlobalInfo.SetPlanetItemInfo(idx, 0);
        GlobalInfo.GetPlanetItemInfo(idx, GlobalInfo.planetItemPay[idx], planetItemObjs[idx], planetItemBtns[idx]);
    }

    // rotate the main planet to show the selected item at its current level
    public void CharShopBtnClick(int itemIdx)
    {
        // Item 0 always uses identity. For the others, level 1 maps to the group's first rotation:
        // flyTimeLv 3 gives 1*5+2 = 7. A level of 0 would select the previous group's last entry.
        int idx = 0;

        switch (itemIdx)
        {
            case 0:
                idx = 0;
                break;

            case 1:
                idx = itemIdx * 5 + GlobalInfo.flyTimeLv - 1;
                break;

            case 2:
                idx = itemIdx * 5 + GlobalInfo.timerLv - 1;
                break;

            case 3:
                // Item 3 reads detoxTimeLv and item 4 reads transTimeLv.
                idx = itemIdx * 5 + GlobalInfo.detoxTimeLv - 1;
                break;

            case 4:
                idx = itemIdx * 5 + GlobalInfo.transTimeLv - 1;
                break;
        }

        targetMainPlanetRot = mainPlanetRot[idx];
    }

    // rotate the planet that belong to selected item
    public void SetMainPlanetRotation(int idx)
    {
        // idx ranges over the 40 entries. Setting the flag lets Update turn the planet and the
        // camera while in the planet shop.
        targetMainPlanetRot = planetItemRot[idx];
        isTurnMainPlanet = true;
    }

    /// <summary>
    /// The timestamp lives in GlobalInfo, so the guard covers every handler that calls it. A
    /// rejected call does not refresh it: accepted at 10.0, a call at 10.3 is refused and one at
    /// 10.6 is accepted.
    /// </summary>
    bool IsDoubleClick()
    {
        if (Time.time - GlobalInfo.touchUpTime < 0.5f)
        {
            return true;
        }

        GlobalInfo.touchUpTime = Time.time;

        return false;
    }

    public void ResetPlanetItemChoice(int idx)
    {
        // Delegates to GlobalInfo to reload the choice state for one planet's items into the
        // shared arrays.
        GlobalInfo.GetPlanetItemIdxInfo(idx, planetItemObjs, planetItemBtns);
    }

    public void ResetAllPoints()
    {
        // Delegates entirely to GlobalInfo.ResetAll; no UI is refreshed here.
        GlobalInfo.ResetAll();
    }
}
