/*
 * Drives the PlayerController's left-movement flag from pointer enter and exit rather than down
 * and up, so a finger sliding onto the button counts as a press.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BtnLeftCtr : EventTrigger {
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
		playerController.isLeftBtnPushed = true;
		// Forwarding the event to the Button on this same object keeps its pressed look in step
		// with the flag.
		button.OnPointerDown (eventData);
	}

	public override void OnPointerExit(PointerEventData eventData)
	{
		playerController.isLeftBtnPushed = false;
		button.OnPointerUp (eventData);
	}
}
