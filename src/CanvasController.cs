/*
 * Controls which direct children of this canvas are visible in each game phase by matching their
 * names, and runs the tutorial kept in GlobalInfo. ShowTutorial shows a caption and a finger
 * prefab for steps 4 to 8. HideTutorial removes them and moves to the next step.
 * GlobalInfo.tutorialStep and isTutorialOn are the shared state: a step of -1 means the tutorial
 * is over, and isTutorialOn blocks a second caption until HideTutorial runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasController : MonoBehaviour {
    public GameObject tutorialObj;
    public GameObject tutorialCaptionObj;

    GameObject tutorialFingerObj;
    Image tutorialCaptionImg;
    Image tutorialFingerImg;

    public void Start() {
        // The tutorial root is switched on only while some step is still left.
        if (GlobalInfo.tutorialStep != -1) {
            tutorialObj.SetActive(true);
        }

        // ShowTutorial reads this cached Image, so it must not be called before Start.
        tutorialCaptionImg = tutorialCaptionObj.GetComponent<Image>();
    }

    public void ShowTutorial() {
        // Nothing is shown once the tutorial is over, or while a caption from an earlier call is
        // still up.
        if (GlobalInfo.tutorialStep == -1 || GlobalInfo.isTutorialOn) {
            return;
        }
        tutorialCaptionObj.SetActive(false);
        GlobalInfo.isTutorialOn = false;

        // Only steps 4 through 8 have anything to show, and all other steps fall through.
        // tutorialImgs needs an entry at the current step index.
        if (GlobalInfo.tutorialStep == 4 ||
            GlobalInfo.tutorialStep == 5 ||
            GlobalInfo.tutorialStep == 6 ||
            GlobalInfo.tutorialStep == 7 ||
            GlobalInfo.tutorialStep == 8) {
            tutorialCaptionImg.sprite = GlobalInfo.tutorialImgs[GlobalInfo.tutorialStep];
            if (GlobalInfo.tutorialStep == 4) {
                // The caption for step 4 sits lower on the screen, at -300, and the other steps
                // place it at -50.
                tutorialCaptionObj.transform.localPosition = new Vector3(0f, -300f, 0f);
            } else {
                tutorialCaptionObj.transform.localPosition = new Vector3(0f, -50f, 0f);
            }
            tutorialCaptionObj.SetActive(true);

            // The finger prefab and its default position come from arrays on mainCtrl, indexed by
            // step in the same way as the images.
            tutorialFingerObj = Instantiate(GlobalInfo.mainCtrl.tutorialFingerObjs[GlobalInfo.tutorialStep], tutorialObj.transform);
            Vector3 vec = GlobalInfo.mainCtrl.tutorialFingerPos[GlobalInfo.tutorialStep];

            if (GlobalInfo.tutorialStep == 5 ||
                GlobalInfo.tutorialStep == 6 ||
                GlobalInfo.tutorialStep == 7) {
                // GameObject.Find only sees active objects. If the buttons are hidden, the method
                // drops the new finger and leaves isTutorialOn false.
                GameObject leftBtnObj = GameObject.Find("LeftBtns");
                if(leftBtnObj == null) {
                    Destroy(tutorialFingerObj);
                    return;
                }
                // For steps 5 to 7 the finger points at the left buttons, and for step 8 at the
                // jump button, replacing the stored position.
                vec = leftBtnObj.transform.localPosition;
            } else if(GlobalInfo.tutorialStep == 8) { 
                GameObject jumpBtnObj = GameObject.Find("BtnJump");
                if (jumpBtnObj == null) {
                    Destroy(tutorialFingerObj);
                    return;
                }
                vec = jumpBtnObj.transform.localPosition;
            }
            tutorialFingerObj.transform.localPosition = vec;

            // This flag is set only after the finger is placed, so after a failed lookup a later
            // call can try again.
            GlobalInfo.isTutorialOn = true;
        }
    }

    public void HideTutorial() {
        tutorialCaptionObj.SetActive(false);
        Destroy(tutorialFingerObj);
        GlobalInfo.isTutorialOn = false;

        // The step wraps to -1 once it passes the last image: with 9 images, step 8 becomes 9 and
        // is then set to -1.
        GlobalInfo.tutorialStep++;
        if (GlobalInfo.tutorialStep >= GlobalInfo.tutorialImgs.Length) {
            GlobalInfo.tutorialStep = -1;
        }

        // For steps outside 4 to 8, including -1, GlobalInfo.SetTutorialStep is called here, while
        // steps 4 to 8 wait for ShowTutorial.
        if(GlobalInfo.tutorialStep != 4 &&
            GlobalInfo.tutorialStep != 5 &&
            GlobalInfo.tutorialStep != 6 &&
            GlobalInfo.tutorialStep != 7 &&
            GlobalInfo.tutorialStep != 8) {
            GlobalInfo.SetTutorialStep();
        }
    }

    public void HideAll() {
        // Only direct children are checked, by exact name: Fade is switched on and every other
        // child is hidden.
        for (int i = 0; i < transform.childCount; i++) {
            GameObject cObj = transform.GetChild(i).gameObject;

            switch (cObj.name) {
                case "Fade":
                    cObj.SetActive(true);
                    break;
                default:
                    cObj.SetActive(false);
                    break;
            }
        }
    }

    public void ShowFade() {
        // Unlike HideAll, this switches Fade on and leaves every other child as it was.
        for (int i = 0; i < transform.childCount; i++) {
            GameObject cObj = transform.GetChild(i).gameObject;

            switch (cObj.name) {
                case "Fade":
                    cObj.SetActive(true);
                    break;
                default:
                    break;
            }
        }
    }

    public void ShowCountOnly() {
        // During the countdown only the title, the countdown image and the minimap stay visible.
        for (int i = 0; i < transform.childCount; i++) {
            GameObject cObj = transform.GetChild(i).gameObject;

            switch (cObj.name) {
                case "TitleImg":
                case "ImgCountDown":
                case "Minimap":
                    cObj.SetActive(true);
                    break;
                default:
                    cObj.SetActive(false);
                    break;
            }
        }
    }

    public void ShowPlayingObjs(int mapId) {
        // During play the controls, the pause button, the goods display, the minimap and the
        // tutorial root are shown, and every other child is hidden.
        for (int i = 0; i < transform.childCount; i++) {
            GameObject cObj = transform.GetChild(i).gameObject;

            switch (cObj.name) {
                case "BtnJump":
                case "TitleImg":
                case "LeftBtns":
                case "BtnDirection":
                case "BtnPause":
                case "Goods":
                case "Minimap":
                case "Tutorials":
                    cObj.SetActive(true);
                    break;
                default:

                    cObj.SetActive(false);
                    break;
            }
        }
    }

    public void ShowPauseObjs() {
        for (int i = 0; i < transform.childCount; i++) {
            GameObject cObj = transform.GetChild(i).gameObject;

            // The pause, game-over and game-clear views each show the title, the minimap and the
            // goods display, plus their own panel.
            switch (cObj.name) {
                case "TitleImg":
                case "Minimap":
                case "Goods":
                case "Pause":
                    cObj.SetActive(true);
                    break;
                default:
                    cObj.SetActive(false);
                    break;
            }
        }
    }

    public void ShowGameOverObjs() {
        for (int i = 0; i < transform.childCount; i++) {
            GameObject cObj = transform.GetChild(i).gameObject;

            switch (cObj.name) {
                case "TitleImg":
                case "Minimap":
                case "Goods":
                case "GameOver":
                    cObj.SetActive(true);
                    break;
                default:

                    cObj.SetActive(false);
                    break;
            }
        }
    }

    public void ShowGameClearObjs() {
        for (int i = 0; i < transform.childCount; i++) {
            GameObject cObj = transform.GetChild(i).gameObject;

            switch (cObj.name) {
                case "TitleImg":
                case "Minimap":
                case "Goods":
                case "GameClear":
                    cObj.SetActive(true);
                    break;
                default:

                    cObj.SetActive(false);
                    break;
            }
        }
    }
}
