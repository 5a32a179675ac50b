/*
 * Mirrors the left control for rightward movement: entering the button sets isRightBtnPushed and
 * leaving it clears the flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BtnRightCtr : EventTrigger {
	public GameObject playerCtrObj;

	private PlayerController playerController;
	private Button button;

	// Use this for initialization
	void Start () {
		playerController = playerCtrObj.GetComponent<PlayerController> ();
		button = this.GetComponent<Button>();
	}

	public override void OnPointerEnter(PointerEventData eventData)
	{
		playerController.isRightBtnPushed = true;
		// Start fetched the Button from this object, and passing it the pointer event makes it
		// look pressed while the flag is set.
		button.OnPointerDown (eventData);
	}

	public override void OnPointerExit(PointerEventData eventData)
	{
		playerController.isRightBtnPushed = false;
		button.OnPointerUp (eventData);
	}
}
