/*
 * Runs a main UI canvas. It switches its child panels on and off by name for each screen mode, and
 * in mode 1 it keeps a planet title and play overlay following a planet on screen. It also shows a
 * tutorial caption and a pointing finger chosen by GlobalInfo.tutorialStep, drives a planet level
 * picker, and polls rose garden state in coroutines. Most state lives in static GlobalInfo fields
 * (tutorialStep, isTutorialOn, mapLv, enableTitlePlanet, stageCurrentLv), which other code also
 * reads and writes. SetPlanetLv must run before PlanetLvLeft or PlanetLvRight, because it caches
 * the text and buttons they use. Start must run before ShowTutorial, because it caches the caption
 * image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainCanvasCtrl : MonoBehaviour {

    public Camera mainCamera;
    public Transform planetTransform;
    public Transform planetPlay;
    public Transform planetTitle;

    /// <summary>
    /// These three are filled in by SetPlanetLv from the planet title hierarchy and stay null until
    /// it has run.
    /// </summary>
    private Text planetLvTxt;
    private Button planetLvLeftBtn;
    private Button planetLvRightBtn;
    /// <summary>
    /// Stays 0 until one of the ScreenMode methods sets it; Update moves the overlay only while it
    /// is 1.
    /// </summary>
    private int screenMode = 0;
    public GameObject tutorialObj;
    public GameObject tutorialCaptionObj;
    private Image tutorialCaptionImg;

    public Transform roseGardenTr;
    public RoseGardenCtrl roseCtrl1;
    /// <summary>
    /// Filled in by SetRoseGardenPlanet with the first maxRoses children of roseGardenTr, in child
    /// order.
    /// </summary>
    private Transform[] roseTr;
    public GameObject getRoseBtn;
    public GameObject tutorialFingerObj;
    public GameObject comProseCntObj;
    public Text comRoseCntTxt;

    // Use this for initialization
    void Start () {
        // Starts with the object and loops until the object is disabled or destroyed, growing
        // roses once a second whatever the screen mode.
        StartCoroutine(RoseGarden());
        // A tutorialStep of -1 means the tutorial is finished, so the tutorial layer stays hidden.
        if(GlobalInfo.tutorialStep != -1)
        {
            tutorialObj.SetActive(true);
            
        }
            

        // ShowTutorial sets sprites through this cached Image, so it must not be called before
        // Start.
        tutorialCaptionImg = tutorialCaptionObj.GetComponent<Image>();

    }
	
	// Update is called once per frame
	void Update () {
        // A value of -2 in enableTitlePlanet turns off tracking, and tracking happens only in
        // screen mode 1.
        if(GlobalInfo.enableTitlePlanet != -2 && screenMode == 1)
        {
            if (planetTransform != null)
            {

                // The result is in pixels; its z is the distance from the camera, and it is copied
                // to planetPlay unchanged.
                Vector3 tmpV3 = mainCamera.WorldToScreenPoint(planetTransform.position);
                // Past 60% of the width the title is mirrored. For example, on a 1920-wide screen
                // a planet at x 1200 is past 1152, so the title turns 180 degrees about Y. Its
                // second child also turns 180 degrees locally, so that child's two turns cancel
                // and it faces forward again.
                if(tmpV3.x > Screen.width * 0.6f)
                {
                    planetTitle.rotation = Quaternion.Euler(0, 180, 0);
                    planetTitle.GetChild(1).localRotation = Quaternion.Euler(0, 180, 0);
                }
                else
                {
                    planetTitle.rotation = Quaternion.Euler(0, 0, 0);
                    planetTitle.GetChild(1).localRotation = Quaternion.Euler(0, 0, 0);

                }
                    planetPlay.position = tmpV3;
            }

        }
    }

    /// <summary>
    /// stateNum picks a group of tutorial steps. If the current step is in that group, the caption
    /// and a new finger are created once, and isTutorialOn guards against repeats. If it is not,
    /// any tutorial already shown is torn down. A negative stateNum or a finished tutorial does
    /// nothing.
    /// </summary>
    public void ShowTutorial(int stateNum)
    {
        if (GlobalInfo.tutorialStep == -1 || stateNum < 0)
            return;

        switch (stateNum)
        {
            // Group 1 covers steps 0 to 3, 9, 10, 11, 16 and 21.
            case 1:
                if (GlobalInfo.tutorialStep == 0 || GlobalInfo.tutorialStep == 1 || GlobalInfo.tutorialStep == 2 || GlobalInfo.tutorialStep == 3
                    || GlobalInfo.tutorialStep == 9 || GlobalInfo.tutorialStep == 10 || GlobalInfo.tutorialStep == 11
                    || GlobalInfo.tutorialStep == 16 || GlobalInfo.tutorialStep == 21)
                {
                    // Once a step is shown, later calls only move the finger for steps 0, 1, 2, 3,
                    // 9 and 10, which keeps it on targets that can move. Steps 11, 16 and 21 are
                    // left where they are. The break then skips the creation code below.
                    if (GlobalInfo.isTutorialOn)
                    {
                        if(GlobalInfo.tutorialStep == 0)
                        {
                            // Screen.width / 2 is integer division; on a 1080x1920 screen this
                            // gives (540, 1152).
                            tutorialFingerObj.transform.position = new Vector3(Screen.width / 2, Screen.height * 0.6f, 0);

                        }
                        else if(GlobalInfo.tutorialStep == 1 || GlobalInfo.tutorialStep == 3)
                        {
                            // Points at the second entry of planets, shifted 20 pixels right and
                            // 60 up from its screen position.
                            tutorialFingerObj.transform.position = mainCamera.WorldToScreenPoint(GlobalInfo.mainCtrl.planets[1].transform.position) + new Vector3(20,60);

                        }
                        else if (GlobalInfo.tutorialStep == 2)
                        {
                            // Finds the object by its exact name; if none exists, the finger keeps
                            // its old position for this call.
                            GameObject tmpObj = GameObject.Find("Txt");
                            if(tmpObj != null)
                                tutorialFingerObj.transform.position = tmpObj.transform.position + new Vector3(90, -130);

                        }
                        else if (GlobalInfo.tutorialStep == 9)
                        {
                            tutorialFingerObj.transform.position = mainCamera.WorldToScreenPoint(GlobalInfo.mainCtrl.planets[2].transform.position) + new Vector3(40, 20);
                        }
                        else if (GlobalInfo.tutorialStep == 10)
                        {
                            tutorialFingerObj.transform.position = mainCamera.WorldToScreenPoint(GlobalInfo.mainCtrl.planets[3].transform.position) + new Vector3(40, 20);
                        }
                        break;
                    }
                    // The image and the finger prefab are both indexed by step, so every step used
                    // here must be below tutorialImgs.Length; HideTutorial resets the step to -1
                    // when it passes that length.
                    tutorialCaptionImg.sprite = GlobalInfo.tutorialImgs[GlobalInfo.tutorialStep];
                    // Steps 9 and 10 raise the caption to -50, and every other step in this group
                    // places it at -300.
                    if (GlobalInfo.tutorialStep == 9 || GlobalInfo.tutorialStep == 10)
                    {
                        tutorialCaptionObj.transform.localPosition = new Vector3(0, -50, 0);
                    }else
                        tutorialCaptionObj.transform.localPosition = new Vector3(0, -300, 0);

                    tutorialCaptionObj.SetActive(true);

                    // The clone is parented under the tutorial layer, and the field now refers to
                    // this clone, which teardown later destroys.
                    tutorialFingerObj = Instantiate(GlobalInfo.mainCtrl.tutorialFingerObjs[GlobalInfo.tutorialStep], tutorialObj.transform);

                    // The stored value is the default. In this group it is applied as a world
                    // position, while cases 2 and 3 apply it as a local position for the steps
                    // that do not look up a button.
                    Vector3 tmpV3 = GlobalInfo.mainCtrl.tutorialFingerPos[GlobalInfo.tutorialStep];

                    // For these steps the stored position is replaced by an offset from a shop
                    // button found by name; if that button is not in the scene the method drops the
                    // new finger and returns early, leaving isTutorialOn false, so the next call
                    // tries again.
                    if (GlobalInfo.tutorialStep == 11)
                    {
                        GameObject tmpObj = GameObject.Find("BtnRoseShop");
                        if (tmpObj == null)
                        {
                            Destroy(tutorialFingerObj);
                            return;
                        }
                        tmpV3 = tmpObj.transform.position + new Vector3(-50, 100, 0);
                    }
                    else if (GlobalInfo.tutorialStep == 16)
                    {
                        GameObject tmpObj = GameObject.Find("BtnPlanetShop");
                        if (tmpObj == null)
                        {
                            Destroy(tutorialFingerObj);
                            return;
                        }
                        tmpV3 = tmpObj.transform.position + new Vector3(-50, 100, 0);
                    }
                    else if (GlobalInfo.tutorialStep == 21)
                    {
                        GameObject tmpObj = GameObject.Find("BtnCharShop");
                        if (tmpObj == null)
                        {
                            Destroy(tutorialFingerObj);
                            return;
                        }
                        tmpV3 = tmpObj.transform.position + new Vector3(-50, 100, 0);
                    }
                    // Only reached when any button lookup succeeded, so isTutorialOn is set only
                    // after the finger is actually placed.
                    tutorialFingerObj.transform.position = tmpV3;
                    GlobalInfo.isTutorialOn = true;

                }
                else
                {
                    // The current step is not in this group, so whatever tutorial is shown is
                    // removed, which lets another group show its own.
                    if (GlobalInfo.isTutorialOn)
                    {
                        tutorialCaptionObj.SetActive(false);
                        GlobalInfo.isTutorialOn = false;
                        Destroy(tutorialFingerObj);
                    }
                }
                break;
            // Group 2 covers steps 22 and 23; unlike group 1, a shown step is never moved again.
            case 2:
                if (GlobalInfo.tutorialStep == 22 || GlobalInfo.tutorialStep == 23)
                {
                    if (GlobalInfo.isTutorialOn)
                    {
                        break;
                    }
                    tutorialCaptionImg.sprite = GlobalInfo.tutorialImgs[GlobalInfo.tutorialStep];
                    
                    tutorialCaptionObj.SetActive(true);

                    tutorialFingerObj = Instantiate(GlobalInfo.mainCtrl.tutorialFingerObjs[GlobalInfo.tutorialStep], tutorialObj.transform);

                    Vector3 tmpV3 = GlobalInfo.mainCtrl.tutorialFingerPos[GlobalInfo.tutorialStep];
                    // Step 23 points 20 pixels left of and 80 above a button found by the name
                    // BtnDone. If that button is missing, the new finger is destroyed and the next
                    // call tries again. Step 22 uses the stored local position.
                    if (GlobalInfo.tutorialStep == 23)
                    {
                        GameObject tmpObj = GameObject.Find("BtnDone");
                        if (tmpObj == null)
                        {
                            Destroy(tutorialFingerObj);
                            return;
                        }
                        tmpV3 = tmpObj.transform.position + new Vector3(-20, 80, 0);
                        tutorialFingerObj.transform.position = tmpV3;

                    }
                    else
                        tutorialFingerObj.transform.localPosition = tmpV3;

                    GlobalInfo.isTutorialOn = true;

                }
                else
                {
                    if (GlobalInfo.isTutorialOn)
                    {
                        tutorialCaptionObj.SetActive(false);
                        GlobalInfo.isTutorialOn = false;
                        Destroy(tutorialFingerObj);
                        GlobalInfo.isTutorialOn = false;
                    }
                }
                break;
            // Group 3 covers steps 17 to 20. Step 20 finds BtnDone the same way, and the other
            // steps use stored local positions.
            case 3:
                if (GlobalInfo.tutorialStep == 17 || GlobalInfo.tutorialStep == 18 || GlobalInfo.tutorialStep == 19 || GlobalInfo.tutorialStep == 20 )
                {
                    if (GlobalInfo.isTutorialOn)
                    {
                        break;
                    }
                    tutorialCaptionImg.sprite = GlobalInfo.tutorialImgs[GlobalInfo.tutorialStep];
                    
                    tutorialCaptionObj.SetActive(true);

                    tutorialFingerObj = Instantiate(GlobalInfo.mainCtrl.tutorialFingerObjs[GlobalInfo.tutorialStep], tutorialObj.transform);
                    Vector3 tmpV3 = GlobalInfo.mainCtrl.tutorialFingerPos[GlobalInfo.tutorialStep];
                    if(GlobalInfo.tutorialStep == 20)
                    {
                        GameObject tmpObj = GameObject.Find("BtnDone");
                        if (tmpObj == null)
                        {
                            Destroy(tutorialFingerObj);
                            return;
                        }
                        tmpV3 = tmpObj.transform.position + new Vector3(-20, 80, 0);
                        tutorialFingerObj.transform.position = tmpV3;

                    }
                    else
                        tutorialFingerObj.transform.localPosition = tmpV3;

                    GlobalInfo.isTutorialOn = true;

                }
                else
                {
                    if (GlobalInfo.isTutorialOn)
                    {
                        tutorialCaptionObj.SetActive(false);
                        GlobalInfo.isTutorialOn = false;
                        Destroy(tutorialFingerObj);
                        GlobalInfo.isTutorialOn = false;
                    }
                }
                break;
            // Group 4 covers steps 12 to 15, all placed with world positions.
            case 4:
                if (GlobalInfo.tutorialStep == 12 || GlobalInfo.tutorialStep == 13  || GlobalInfo.tutorialStep == 14 || GlobalInfo.tutorialStep == 15)
                {
                    if (GlobalInfo.isTutorialOn)
                    {
                        break;
                    }
                    // Step 14 waits until the first rose's GetRose returns 3; until then nothing
                    // is created and later calls check again.
                    if (GlobalInfo.tutorialStep == 14 && roseCtrl1.roses[0].GetRose() != 3)
                    {
                        break;
                    }
                    tutorialCaptionImg.sprite = GlobalInfo.tutorialImgs[GlobalInfo.tutorialStep];

                    tutorialCaptionObj.SetActive(true);
                    tutorialFingerObj = Instantiate(GlobalInfo.mainCtrl.tutorialFingerObjs[GlobalInfo.tutorialStep], tutorialObj.transform);
                    Vector3 tmpV3 = GlobalInfo.mainCtrl.tutorialFingerPos[GlobalInfo.tutorialStep];
                    // Steps 12 and 14 point at GardenBtn01, shifted (70, -10). Step 13 points at
                    // Seed1, shifted (15, 40). Step 15 points at BtnDone, shifted (0, 40). If the
                    // button is missing, the new finger is destroyed and the next call retries.
                    if (GlobalInfo.tutorialStep == 12 || GlobalInfo.tutorialStep == 14)
                    {
                        GameObject tmpObj = GameObject.Find("GardenBtn01");
                        if (tmpObj == null)
                        {
                            Destroy(tutorialFingerObj);
                            return;
                        }
                        tmpV3 = tmpObj.transform.position + new Vector3(70, -10, 0);
                    } else if (GlobalInfo.tutorialStep == 13)
                    {
                        GameObject tmpObj = GameObject.Find("Seed1");
                        if (tmpObj == null)
                        {
                            Destroy(tutorialFingerObj);
                            return;
                        }
                        tmpV3 = tmpObj.transform.position + new Vector3(15, 40, 0);
                    } else if (GlobalInfo.tutorialStep == 15)
                    {
                        GameObject tmpObj = GameObject.Find("BtnDone");
                        if (tmpObj == null)
                        {
                            Destroy(tutorialFingerObj);
                            return;
                        }
                        tmpV3 = tmpObj.transform.position + new Vector3(0, 40, 0);
                    }

                    tutorialFingerObj.transform.position = tmpV3;

                    GlobalInfo.isTutorialOn = true;

                }
                else
                {
                    if (GlobalInfo.isTutorialOn)
                    {
                        tutorialCaptionObj.SetActive(false);
                        GlobalInfo.isTutorialOn = false;
                        Destroy(tutorialFingerObj);
                        GlobalInfo.isTutorialOn = false;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Closes the current step and advances to the next. Past the last caption image the tutorial
    /// ends; for example, with 24 images, step 23 becomes 24 and then -1.
    /// GlobalInfo.SetTutorialStep is called after every advance except when the new step is 2, 3,
    /// 4, 12, 13, 17, 18 or 19.
    /// </summary>
    public void HideTutorial()
    {
        tutorialCaptionObj.SetActive(false);
        Destroy(tutorialFingerObj);
        GlobalInfo.isTutorialOn = false;
        GlobalInfo.tutorialStep++;

        if (GlobalInfo.tutorialStep >= GlobalInfo.tutorialImgs.Length)
            GlobalInfo.tutorialStep = -1;

        if (GlobalInfo.tutorialStep != 2 && GlobalInfo.tutorialStep != 3 && GlobalInfo.tutorialStep != 4
            && GlobalInfo.tutorialStep != 12 && GlobalInfo.tutorialStep != 13
            && GlobalInfo.tutorialStep != 17 && GlobalInfo.tutorialStep != 18 && GlobalInfo.tutorialStep != 19)
            GlobalInfo.SetTutorialStep();
    }

    /// <summary>
    /// Leaves only the child named Fade active and deactivates every other direct child of this
    /// canvas.
    /// </summary>
    public void HideAll()
    {
        for(int i =0;i < transform.childCount; i++)
        {
            GameObject tmpObj = transform.GetChild(i).gameObject;
            switch (tmpObj.name)
            {
                case "Fade":
                    tmpObj.SetActive(true);
                    break;
                default:
                    tmpObj.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// Each screen mode matches direct children by their exact names. Any child not listed is
    /// deactivated, so a new panel stays hidden in every mode unless its name is added here. Mode 1
    /// also turns on overlay tracking in Update.
    /// </summary>
    public void ScreenMode1()
    {
        screenMode = 1;
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject tmpObj = transform.GetChild(i).gameObject;
            switch (tmpObj.name)
            {
                case "Fade":
                case "ShopBtnBG":
                case "LightOfPlanet":
                case "PlanetTitle":
                case "Goods":
                case "GetRoseBtns":
                case "Tutorials":
                case "TouchEffect":
                    tmpObj.SetActive(true);
                    break;
                default:
                    tmpObj.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// Character shop layout: fade, goods, character shop menu and tutorial layer.
    /// </summary>
    public void ScreenMode2()
    {
        screenMode = 2;
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject tmpObj = transform.GetChild(i).gameObject;
            switch (tmpObj.name)
            {
                case "Fade":
                case "Goods":
                case "CharShopMenu":
                case "Tutorials":
                    tmpObj.SetActive(true);
                    break;
                default:
                    tmpObj.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// Planet shop layout; PlanetShopMenu has its own case but gets the same result as Fade, Goods
    /// and Tutorials.
    /// </summary>
    public void ScreenMode3()
    {
        screenMode = 3;
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject tmpObj = transform.GetChild(i).gameObject;
            switch (tmpObj.name)
            {
                case "PlanetShopMenu":
                    tmpObj.SetActive(true);
                    break;
                case "Fade":
                case "Goods":
                case "Tutorials":
                    tmpObj.SetActive(true);
                    break;
                default:
                    tmpObj.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// Rose garden layout; unlike the other modes it does not keep Fade active.
    /// </summary>
    public void ScreenMode4()
    {
        screenMode = 4;
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject tmpObj = transform.GetChild(i).gameObject;
            switch (tmpObj.name)
            {
                case "Goods":
                case "GoodsSeed":
                case "RoseGarden":
                case "Tutorials":
                    tmpObj.SetActive(true);
                    break;
                default:
                    tmpObj.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// Starts the picker one level above the selected planet's cleared level, capped at
    /// maxPlanetLevel. With a current level of 4 and a maximum of 10 it shows "05"; at 10 it stays
    /// "10". The picker sits at planetTitle's child 1, then child 1, whose children are the text
    /// (0), the left button (1) and the right button (2). Each call adds another click listener to
    /// both buttons.
    /// </summary>
    public void SetPlanetLv()
    {

        GlobalInfo.mapLv = GlobalInfo.stageCurrentLv[GlobalInfo.enableTitlePlanet];
        if (GlobalInfo.mapLv < GlobalInfo.maxPlanetLevel)
            GlobalInfo.mapLv++;

        Transform planetLvBtns = planetTitle.GetChild(1).GetChild(1);

        planetLvTxt = planetLvBtns.GetChild(0).GetComponent<Text>();
        planetLvTxt.text = GlobalInfo.mapLv.ToString("00");

        planetLvLeftBtn = planetLvBtns.GetChild(1).GetComponent<Button>();
        planetLvLeftBtn.onClick.AddListener(PlanetLvLeft);

        planetLvRightBtn = planetLvBtns.GetChild(2).GetComponent<Button>();
        planetLvRightBtn.onClick.AddListener(PlanetLvRight);

        CheckPlanetLvBtns();



    }

    /// <summary>
    /// Wires each rose button to RoseGardenBtnClick with its own index; tmpI is a fresh copy on
    /// each loop pass, so each lambda keeps its own value instead of the final i. roseGardenTr must
    /// have at least maxRoses children.
    /// </summary>
    public void SetRoseGardenPlanet()
    {
        roseTr = new Transform[roseCtrl1.maxRoses];
       
        for (int i = 0; i < roseCtrl1.maxRoses; i++)
        {
            roseTr[i] = roseGardenTr.GetChild(i);
            Button roseBtn = roseTr[i].GetComponent<Button>();
            int tmpI = i;
            roseBtn.onClick.AddListener(() => roseCtrl1.RoseGardenBtnClick(tmpI));
            
        }

        StartCoroutine(RoseGardenTitle(roseCtrl1, roseTr));
    }


    /// <summary>
    /// Every half second it refreshes all rose states and shows the count LoadRoseStatusAll returns
    /// in a badge, hiding the badge at zero. The loop ends once the first rose transform has been
    /// destroyed, since Unity's null check is true for destroyed objects.
    /// </summary>
    IEnumerator RoseGardenTitle(RoseGardenCtrl roseCtrl, Transform[] roseTr)
    {
        while (true)
        {
            if (roseTr[0] == null)
                break;
            int comCnt = roseCtrl.LoadRoseStatusAll(roseTr);
            if (comCnt == 0)
                comProseCntObj.SetActive(false);
            else
            {
                comRoseCntTxt.text = comCnt.ToString();
                comProseCntObj.SetActive(true);
            }
           

            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Never exits by itself; Unity stops it when this object is disabled or destroyed.
    /// </summary>
    IEnumerator RoseGarden()
    {
        while (true)
        {
            roseCtrl1.UpdateRoseSize();
            yield return new WaitForSeconds(1);
        }
    }

    

    /// <summary>
    /// No lower bound is checked here; going below 1 is prevented only because CheckPlanetLvBtns
    /// disables this button at level 1.
    /// </summary>
    public void PlanetLvLeft()
    {
        GlobalInfo.mapLv--;
        planetLvTxt.text = GlobalInfo.mapLv.ToString("00");

        CheckPlanetLvBtns();
    }
    /// <summary>
    /// No upper bound is checked here; the limit comes from CheckPlanetLvBtns disabling this
    /// button.
    /// </summary>
    public void PlanetLvRight()
    {
        GlobalInfo.mapLv++;
        planetLvTxt.text = GlobalInfo.mapLv.ToString("00");

        CheckPlanetLvBtns();
       
    }

    /// <summary>
    /// Left is enabled above level 1. Right is disabled at maxPlanetLevel or once mapLv is above
    /// the planet's cleared level. With a cleared level of 4, level 4 still allows Right and level
    /// 5 does not, so the highest level that can be picked is one above the cleared level.
    /// </summary>
    private void CheckPlanetLvBtns()
    {

        planetLvLeftBtn.interactable = GlobalInfo.mapLv > 1;
        if (GlobalInfo.mapLv == GlobalInfo.maxPlanetLevel || GlobalInfo.mapLv > GlobalInfo.stageCurrentLv[GlobalInfo.enableTitlePlanet])
        {
            planetLvRightBtn.interactable = false;
        }
        else
        {
            planetLvRightBtn.interactable = true;
        }
    }
}
