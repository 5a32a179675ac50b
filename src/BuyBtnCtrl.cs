/*
 * Enables or disables a purchase button from a row of toggles. The first toggle that is on picks
 * one item from a block of five, shows it on the main planet, and its price is checked against the
 * point balance.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyBtnCtrl : MonoBehaviour
{
    public Toggle[] toggles;
    private MainCanvasCtrl canvasCtrl;
    private Button btn;

    // Start is called before the first frame update
    void Start()
    {
        // Both references are set only here, so CheckToggleEnable must not run before Start.
        btn = GetComponent<Button>();
        canvasCtrl = GameObject.Find("Canvas").GetComponent<MainCanvasCtrl>();
    }

    public void CheckToggleEnable(int idx) {
        bool atLeastOneTrue = false;
        int totalPayment = 0;
        for(int i = 0; i < toggles.Length; i++) {
            if(toggles[i].isOn) {
                GlobalInfo.GetPlanetItemObjs(GlobalInfo.mainCtrl.planetItemObjs);
                // Items are stored in blocks of five per idx, so idx 2 with toggle 3 selects item
                // 13.
                GlobalInfo.mainCtrl.planetItemObjs[idx * 5 + i].SetActive(true);
                GlobalInfo.mainCtrl.SetMainPlanetRotation(idx * 5 + i);

                totalPayment += GlobalInfo.planetItemPay[idx * 5 + i];

                atLeastOneTrue = true;
                // Only the first toggle that is on is handled, so totalPayment holds at most one
                // price.
                break;
            }
        }

        if(btn.interactable == true && atLeastOneTrue == false) {
            btn.interactable = false;
        }
        else if(btn.interactable == false && atLeastOneTrue == true) {
            btn.interactable = true;
        }

        // Even with a selection, the button is disabled when the price exceeds
        // GlobalInfo.rosePoint. An equal amount is allowed.
        if(btn.interactable == true && totalPayment > GlobalInfo.rosePoint) {
            btn.interactable = false;
        }

        if(GlobalInfo.isTutorialOn == true && GlobalInfo.tutorialStep == 18) {
            canvasCtrl.HideTutorial();
        }
    }
}
