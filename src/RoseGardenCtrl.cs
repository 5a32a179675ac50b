/*
 * Runs one planet's garden of maxRoses slots. Start builds a Rose, a 3D rose object and a canvas
 * button per slot, shuffles which 3D object each slot drives, and loads saved slot data through
 * GlobalInfo. RoseGardenBtnClick unlocks a slot for stars, opens the seed menu or harvests, and
 * the seed buttons plant into the slot held in selectIdx, where -1 means none is selected. Each
 * change is written back through GlobalInfo.SetRosePlanetInfo and followed by UpdateRoseSize,
 * which picks each slot's visible model, while LoadRoseStatus fills in a slot's UI button.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.SimpleAndroidNotifications;

public class RoseGardenCtrl : MonoBehaviour
{
    public int planetId;
    public int maxRoses = 9;
    public Sprite lockSprite;
    public Sprite roseSprite;
    public Sprite seedSprite;

    public GameObject roseObj;
    public GameObject roseCanvasObj;

    public Transform getRoseBtns;

    public Camera mainCamera;

    // Audio
    public AudioSource audioSource;
    public AudioClip putSeedAudio;
    public AudioClip getRoseAudio1;
    public AudioClip getRoseAudio2;
    public AudioClip unlockRoseAudio;

    // Seed Menu
	public GameObject seedMenu;
    public Transform roseGardenItems;

    /// <summary>
    /// One Rose per slot, indexed like roseObjs and the button arrays; null until Start runs.
    /// </summary>
    public Rose[] roses;

    private GameObject[] roseObjs;
    private GameObject[] roseCanvasObjs;    // Rose Button
    private Image[] roseCanvasObjsImg;      // Button Image for SetActive
    /// <summary>
    /// Maps a slot index to the roseObjs entry that shows it; Start fills it with a permutation of
    /// 0 to maxRoses - 1.
    /// </summary>
    private int[] randRosePosIdx;           // Rose's pos
    private int selectIdx;
    /// <summary>
    /// selectIdx as it was at mouse press, compared on release in Update.
    /// </summary>
    private int downIdx;

    private MainCanvasCtrl canvasCtrl;
    
	void Start ()
    {
        canvasCtrl = GameObject.Find("Canvas").GetComponent<MainCanvasCtrl>();  // find Canvas for call function
        roses = new Rose[maxRoses];
        roseObjs = new GameObject[maxRoses];
        roseCanvasObjs = new GameObject[maxRoses];
        roseCanvasObjsImg = new Image[maxRoses];
        randRosePosIdx = new int[maxRoses];

        // random array make for rose position
        int[] randArr = new int[maxRoses];
        // Zero marks a free position; a taken one is set to -1 below.
        for (int i = 0; i < maxRoses; i++)
        {
            randArr[i] = 0;
        }

        // Instantiate Rose
        for (int i = 0; i < maxRoses; i++)
        {
            // Rose instantiate
            roses[i] = new Rose();
            InstRose(i);

            // random select for rose position
            int rand = Random.Range(0, maxRoses);
            // Redraws until a free position comes up, so each position is used by exactly one
            // slot.
            while (randArr[rand] == -1)
            {
                rand = Random.Range(0, maxRoses);
            }
            randArr[rand] = -1;
            randRosePosIdx[i] = rand;
        }

        // Load RosePlanet's Rose data
        GlobalInfo.GetRosePlanetInfoAll(planetId, roses);

        // No slot is selected until a garden button opens the seed menu.
        selectIdx = -1;

        // show tutorial
        canvasCtrl.SetRoseGardenPlanet();
    }

    void Update()
    {
        // Select Seed menu by mouse click
        // IF use P.C(without touch)
        if (Input.GetMouseButtonDown(0))
        {
            // Remembering the selection at press lets the release tell a plain click from one that
            // changed selectIdx in between; only the plain click closes the menu.
            downIdx = selectIdx;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (downIdx == selectIdx)
            {
                // off selectMenu
                selectIdx = -1;
                seedMenu.SetActive(false);
            }
        }
    }

    // rose button position rotation
    private void RoseBtnPosSet(int i)
    {
        // set start position
        Vector3 p0 = mainCamera.WorldToScreenPoint(this.transform.position);
        // Both points are projected to screen space so the button sits on the screen line from the
        // planet's centre towards this rose's first child, 0.23 inch out from that centre.
        Vector3 p1 = mainCamera.WorldToScreenPoint(roseObjs[i].transform.GetChild(0).position);

        // set position
        roseCanvasObjs[i].transform.position = p0 + (p1 - p0).normalized * 0.23f * Screen.dpi;

        // set rotation
        roseCanvasObjs[i].transform.rotation = Quaternion.Euler(0, 0, Angle360(Vector3.up, (p1 - p0), Vector3.left));

        // show button
        roseCanvasObjs[i].SetActive(true);
    }

    /// <summary>
    /// Turns the 0 to 180 degree result of Vector3.Angle into 0 to 360 according to which side of
    /// right the vector lies on. With Vector3.left passed as right: to pointing right is 90 from up
    /// but 180 from left, giving 270; to pointing left gives 90.
    /// </summary>
    private float Angle360(Vector3 from, Vector3 to, Vector3 right)
    {
        float angle = Vector3.Angle(from, to);
        return (Vector3.Angle(right, to) > 90f) ? 360 - angle : angle;
    }

    // Seed1 Button Click
    public void RoseGardenSeed1BtnClick()
    {
        // Without a selected slot the click does nothing and the menu is left as it is.
        if (selectIdx == -1) return;

        // minus Seed Point
        if (GlobalInfo.seed1Point > 0)
        {
            // play audio
            audioSource.clip = putSeedAudio;
            audioSource.Play();

            GlobalInfo.SetSeed1Point(GlobalInfo.seed1Point - 1, GlobalInfo.mainCtrl.seed1PointText);

            // grow rose
            roses[selectIdx].PlantRose(1);
            GlobalInfo.SetRosePlanetInfo(planetId, selectIdx, roses[selectIdx]);

            // tutorial off
            if (GlobalInfo.isTutorialOn && GlobalInfo.tutorialStep == 13)
            {
                // Tutorial step 13 is closed by planting a type-1 seed.
                canvasCtrl.HideTutorial();
            }
        }

        // seedmenu off
        seedMenu.SetActive(false);
        // Reached with or without seeds, so a click with no seeds left just closes the menu.
        selectIdx = -1;
    }

    // Seed2 button Click
    public void RoseGardenSeed2BtnClick()
    {
        if (selectIdx == -1) return;

        // minus Seed Point
        if (GlobalInfo.seed2Point > 0)
        {
            // play audio
            audioSource.clip = putSeedAudio;
            audioSource.Play();

            GlobalInfo.SetSeed2Point(GlobalInfo.seed2Point - 1, GlobalInfo.mainCtrl.seed2PointText);

            // grow rose
            roses[selectIdx].PlantRose(2);
            // Unlike type 1, types 2 and 3 also schedule a reminder; requiredTime is in tenths of
            // a second, so dividing by 10 gives the delay in seconds, e.g. 3000 becomes 300.
            GlobalInfo.SetRosePlanetInfo(planetId, selectIdx, roses[selectIdx]);

            // Rose Notification
            RoseNotification(GlobalInfo.requiredTime[2] / 10);
        }

        // seedmenu off
        seedMenu.SetActive(false);
        selectIdx = -1;
    }

    // Seed3 button Click
    public void RoseGardenSeed3BtnClick()
    {
        if (selectIdx == -1) return;

        // minus Seed Point
        if (GlobalInfo.seed3Point > 0)
        {
            // play audio
            audioSource.clip = putSeedAudio;
            audioSource.Play();

            GlobalInfo.SetSeed3Point(GlobalInfo.seed3Point - 1, GlobalInfo.mainCtrl.seed3PointText);

            // grow rose
            roses[selectIdx].PlantRose(3);
            // Same flow as RoseGardenSeed2BtnClick, using seed 3 points and rose type 3.
            GlobalInfo.SetRosePlanetInfo(planetId, selectIdx, roses[selectIdx]);

            // Rose Notification
            RoseNotification(GlobalInfo.requiredTime[3] / 10);
        }

        // seedmenu off
        seedMenu.SetActive(false);
        selectIdx = -1;
    }

    public void RoseNotification(int time)
    {
        // Cancelling every pending notification first leaves only the reminder for the latest
        // planting.
        NotificationManager.CancelAll();

        // Text follows the device language; any language other than Korean gets English.
        if(Application.systemLanguage == SystemLanguage.Korean) {
            NotificationManager.Send(System.TimeSpan.FromSeconds(time), "어린왕자 : 술래잡기", "장미를 수확할 수 있습니다. 게임에 접속하여 장미를 수확해 주세요.", new Color(0.04f, 0.51f, 0.55f), NotificationIcon.Clock);
        }
        else {
            NotificationManager.Send(System.TimeSpan.FromSeconds(time), "LittlePrince : PlayTag", "Please connect to the game and harvest the roses.", new Color(0.04f, 0.51f, 0.55f), NotificationIcon.Clock);
        }
    }

    // Rose Garden Button Click
    public void RoseGardenBtnClick(int idx)
    {
        // Acts on the slot's state from Rose.GetRose: -1 tries an unlock, 0 opens the seed menu, 1
        // does nothing, and 2 and 3 harvest and empty the slot.
        int roseStat = roses[idx].GetRose();
        switch (roseStat)
        {
            case -1:
                // if star is enough, unlock rose
                if (GlobalInfo.starPoint >= GlobalInfo.roseGardenUnlockStar[idx])
                {
                    // play audio
                    audioSource.clip = unlockRoseAudio;
                    audioSource.Play();

                    // The per-slot cost comes from GlobalInfo.roseGardenUnlockStar and is taken
                    // from starPoint before the slot is unlocked.
                    GlobalInfo.SetStarPoint(GlobalInfo.starPoint - GlobalInfo.roseGardenUnlockStar[idx], GlobalInfo.mainCtrl.starPointText);

                    // Unlock rose
                    roses[idx].Unlock();
                    GlobalInfo.SetRosePlanetInfo(planetId, idx, roses[idx]);
                }
                break;
            case 0:
                // Select Menu
                ShowSeedMenu(idx);

                //tutorial
                if (GlobalInfo.isTutorialOn && GlobalInfo.tutorialStep == 12)
                {
                    canvasCtrl.HideTutorial();
                }
                break;
            case 1:
                // Growing
                break;
            case 2:
                // play audio
                audioSource.clip = getRoseAudio2;
                audioSource.Play();

                // This branch adds a fixed 2 rose points, while state 3 adds GetRoseCnt for the
                // rose's type.
                GlobalInfo.SetRosePoint(GlobalInfo.rosePoint + 2, GlobalInfo.mainCtrl.rosePointText);
                // Clearing isExist returns the slot to state 0 while keeping it unlocked.
                roses[idx].isExist = false;
                GlobalInfo.SetRosePlanetInfo(planetId, idx, roses[idx]);
                break;
            case 3:
                // play audio
                audioSource.clip = getRoseAudio2;
                audioSource.Play();

                GlobalInfo.SetRosePoint(GlobalInfo.rosePoint + roses[idx].GetRoseCnt(), GlobalInfo.mainCtrl.rosePointText);
                roses[idx].isExist = false;
                GlobalInfo.SetRosePlanetInfo(planetId, idx, roses[idx]);

                // tutorial off
                if (GlobalInfo.isTutorialOn && GlobalInfo.tutorialStep == 14)
                {
                    canvasCtrl.HideTutorial();
                }
                break;
        }

        // Refreshes the 3D roses after every click, including clicks that changed nothing.
        UpdateRoseSize();
    }

    private void ShowSeedMenu(int idx)
    {
        float x, y;
        // Places the menu by a 3 by 3 grid: columns idx % 3 at x -532, -432, -332 and rows idx / 3
        // at y 210, 90, -30, so idx 5 gives (-332, 90). Any other index puts it at the origin.
        switch (idx) {
            case 0:
                x =-532f;
                y = 210f;
                break;
            case 1:
                x = -432f;
                y = 210f;
                break;
            case 2:
                x = -332f;
                y = 210f;
                break;
            case 3:
                x = -532f;
                y = 90f;
                break;
            case 4:
                x = -432f;
                y = 90f;
                break;
            case 5:
                x = -332f;
                y = 90f;
                break;
            case 6:
                x = -532f;
                y = -30f;
                break;
            case 7:
                x = -432f;
                y = -30f;
                break;
            case 8:
                x = -332f;
                y = -30f;
                break;
            default:
                x = 0f;
                y = 0f;
                break;
        }
        seedMenu.transform.localPosition = new Vector3(x, y, 0f);
        // selectIdx is the slot the seed buttons plant into.
        selectIdx = idx;
        seedMenu.SetActive(true);
    }

    // update rose scale, material and position
    public void UpdateRoseSize()
    {
        // init check
        if (roses == null)
        {
            // Guards calls made before Start has created the arrays.
            return;
        }

        // update all rose status
        for (int i = 0; i < maxRoses; i++)
        {
            int roseStat = roses[i].GetRose();
            switch (roseStat)
            {
                // locked
                case -1:
                    SetRoseState(false, i, roses[i].roseType, roseStat);
                    break;

                // empty
                case 0:
                    SetRoseState(false, i, roses[i].roseType, roseStat);
                    break;

                // growing rose
                case 1:
                    int r = roses[i].GetRemainingTime(null);
                    // Scale runs from 0.3 at planting to 1.0 at maturity: requiredTime 600 with
                    // 450 remaining gives 0.3 + 0.25 * 0.7 = 0.475.
                    SetRoseState(true, i, roses[i].roseType, roseStat, 0.3f + (1f - ((float)r / roses[i].GetRequiredTime())) * 0.7f);
                    break;

                // grown
                case 2:
                    SetRoseState(true, i, roses[i].roseType, roseStat, 1f);
                    break;

                // grown golden
                case 3:
                    SetRoseState(true, i, roses[i].roseType, roseStat, 1f);
                    break;
            }
        }
    }

    // Load rose's canvas state.
    public int LoadRoseStatusAll(Transform[] roseTr)
    {
        // Counts slots whose LoadRoseStatus returned true, which happens for states 2 and 3.
        int cnt = 0;
        for (int i = 0; i < maxRoses; i++)
        {
            // roseTr needs at least maxRoses entries; a null entry is skipped and not counted.
            if (LoadRoseStatus(i, roseTr[i]))
            {
                cnt++;
            }
        }

        // return goldenCnt
        return cnt;
    }

    // GameObject : RoseBtn
    public bool LoadRoseStatus(int idx, Transform roseTr)
    {
        // ERROR skip!!
        if (roseTr == null)
        {
            return false;
        }

        // Component Init
        Text label = roseTr.GetChild(0).GetComponent<Text>();
        // The button is expected to have a Text at child 0, an Image at child 1, and a Mask at
        // child 2 whose own first child is an Image.
        Image roseImage = roseTr.GetChild(1).GetComponent<Image>();
        Mask mask = roseTr.GetChild(2).GetComponent<Mask>();
        Image maskImage = roseTr.GetChild(2).GetChild(0).GetComponent<Image>();
        GameObject maskObj = roseTr.GetChild(2).gameObject;
        RectTransform maskTr = roseTr.GetChild(2).GetComponent<RectTransform>();

        int roseStat = roses[idx].GetRose();
        switch (roseStat)
        {
            // locked
            case -1:
                // Only the locked state shows child 0's own first child, and the label shows the
                // slot's star cost after three spaces.
                roseTr.GetChild(0).GetChild(0).gameObject.SetActive(true);
                roseTr.GetChild(2).GetChild(0).gameObject.SetActive(false);
                mask.enabled = false;
                roseImage.sprite = lockSprite;
                label.text = "   " + GlobalInfo.roseGardenUnlockStar[idx];
                maskObj.SetActive(false);
                roseImage.color = new Color(1f, 1f, 1f);
                return false;

            // empty
            case 0:
                roseTr.GetChild(0).GetChild(0).gameObject.SetActive(false);
                roseTr.GetChild(2).GetChild(0).gameObject.SetActive(false);
                mask.enabled = false;
                roseImage.sprite = seedSprite;
                label.text = string.Empty;
                maskObj.SetActive(false);
                roseImage.color = new Color(1f, 1f, 1f);
                return false;

            // growing rose
            case 1:
                roseTr.GetChild(0).GetChild(0).gameObject.SetActive(false);
                roseTr.GetChild(2).GetChild(0).gameObject.SetActive(true);
                mask.enabled = true;
                roseImage.sprite = roseSprite;
                maskObj.SetActive(true);
                maskImage.color = GetColorByRosetype(roses[idx].roseType, true);
                roseImage.color = GetColorByRosetype(roses[idx].roseType, false);

                // Also shrinks the mask to the remaining fraction of the growth time.
                int rt = roses[idx].GetRemainingTime(maskTr);

                int rm = rt / 600;
                // rt is in tenths of a second: 4537 gives 4537 / 600 = 7 minutes and (4537 % 600)
                // / 10 = 33 seconds, shown as 07:33.
                int rs = (rt % 600) / 10;
                label.text = rm.ToString("00") + ":" + rs.ToString("00");
                return false;

            // grown
            case 2:
                roseTr.GetChild(0).GetChild(0).gameObject.SetActive(false);
                roseTr.GetChild(2).GetChild(0).gameObject.SetActive(true);
                mask.enabled = true;
                roseImage.sprite = roseSprite;
                maskObj.SetActive(true);
                maskImage.color = GetColorByRosetype(roses[idx].roseType, true);
                roseImage.color = GetColorByRosetype(roses[idx].roseType, false);

                // Counts down the golden window instead of the growth time.
                rt = roses[idx].GetRemainingTimeWithGoldenTime(maskTr);

                rm = rt / 600;
                rs = (rt % 600) / 10;
                label.text = rm.ToString("00") + ":" + rs.ToString("00");
                // States 2 and 3 return true, which LoadRoseStatusAll counts.
                return true;

            // grown golden
            case 3:
                roseTr.GetChild(0).GetChild(0).gameObject.SetActive(false);
                roseTr.GetChild(2).GetChild(0).gameObject.SetActive(true);
                mask.enabled = true;
                roseImage.sprite = roseSprite;
                // State 3 hides the mask entirely and shows a localized completion text instead of
                // a countdown.
                maskObj.SetActive(false);
                roseImage.color = GetColorByRosetype(roses[idx].roseType, false);

                if(Application.systemLanguage == SystemLanguage.Korean) {
                    label.text = "완료";
                }
                else {
                    label.text = "Done";
                }

                return true;
        }

        // Any other state leaves the button untouched.
        return false;
    }

    /// <summary>
    /// isSoft picks the pale tint used for the mask image, otherwise the full colour for the rose
    /// image; types other than 1 to 3 give white either way.
    /// </summary>
    private Color GetColorByRosetype(int type, bool isSoft)
    {
        Color c;
        switch (type)
        {
            case 1:
                // Red
                c = isSoft ? new Color(1f, 0.7f, 0.7f) : new Color(1f, 0f, 0f);
                break;
            case 2:
                // Yellow
                c = isSoft ? new Color(1f, 1f, 0.9f) : new Color(1f, 1f, 0f);
                break;
            case 3:
                // Blue
                c = isSoft ? new Color(0.7f, 0.7f, 1f) : new Color(0f, 0f, 1f);
                break;
            default:
                // White
                c = new Color(1f, 1f, 1f);
                break;
        }

        return c;
    }

    // Init Rose
    private void InstRose(int idx)
    {
        // Calc Rose Location
        Vector3 posFromBase = Quaternion.Euler(-175, -40, -175) * GlobalInfo.rosePosArr[idx].normalized * 7.5f;

        // Rose Instantiate
        roseObjs[idx] = Instantiate(roseObj, transform.position + posFromBase, Quaternion.FromToRotation(Vector3.up, posFromBase), roseGardenItems);
        // Each rose sits 7.5 units from the garden's centre along its rosePosArr direction turned
        // by a fixed rotation, with its up axis pointing outward, and stays hidden until
        // UpdateRoseSize shows it.
        roseObjs[idx].SetActive(false);

        // Canvas Buttons Instantiate
        roseCanvasObjs[idx] = Instantiate(roseCanvasObj, Vector3.zero, Quaternion.Euler(0, 0, 0), getRoseBtns);
        roseCanvasObjs[idx].SetActive(false);
        // Buttons start hidden under getRoseBtns; RoseBtnPosSet places and shows one.
        roseCanvasObjsImg[idx] = roseCanvasObjs[idx].GetComponent<Image>();

        // Add Button Listener
        Button b = roseCanvasObjs[idx].GetComponent<Button>();
        int tmpI = idx;
        // The listener passes this slot's index to RoseGardenBtnClick.
        b.onClick.AddListener(() => RoseGardenBtnClick(tmpI));
    }

    // isActive : Show Rose or Not
    // idx : rosePos array idx
    // roseType : Rose type
    // scale : Rose Scale 0f to 1f
    private void SetRoseState(bool isActive, int idx, int roseType, int roseStatus, float scale = 0)
    {
        // idx is the slot, and randRosePosIdx maps it to the object actually shown; a missing or
        // destroyed object ends the call.
        if (roseObjs[randRosePosIdx[idx]] == null)
        {
            return;
        }

        // isActive is False, Rose OFF
        if (!isActive)
        {
            roseObjs[randRosePosIdx[idx]].SetActive(false);
            return;
        }

        int childIdx = 0;

        // scale = 0f to 1f
        // min = 0, max = 4
        int size = (int)(scale * 10f) / 2;
        size--;
        if (size >= 5)
        {
            size = 4;
        }
        else if (size < 0)
        {
            size = 0;
        }

        // Each type owns a band of five children: type 3 uses 0 to 4, type 1 uses 5 to 9, type 2
        // uses 10 to 14, and any other type stays at child 0.
        switch (roseType)
        {
            // sizeIdx value between indexNum and indexNum + 4
            case 1:
                childIdx = 5 + size;
                break;
            case 2:
                childIdx = 10 + size;
                break;
            case 3:
                childIdx = 0 + size;
                break;
        }

        // Active specific rose, and Rose OFF!
        for (int i = 0; i < roseObjs[randRosePosIdx[idx]].transform.childCount; i++)
        {
            // Only the chosen child stays active, so a model from an earlier size or type is
            // turned off.
            if (childIdx != i)
            {
                roseObjs[randRosePosIdx[idx]].transform.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                roseObjs[randRosePosIdx[idx]].transform.GetChild(i).gameObject.SetActive(true);
            }
        }

        roseObjs[randRosePosIdx[idx]].SetActive(true);
    }
}
