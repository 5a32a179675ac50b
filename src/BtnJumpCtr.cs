/*
 * Relays the on-screen jump button to the PlayerController on playerCtrObj: pressing sets its jump
 * flag, and releasing clears it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BtnJumpCtr : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public GameObject playerCtrObj;

	private PlayerController playerController;

	// Use this for initialization
	void Start () {
		playerController = playerCtrObj.GetComponent<PlayerController> ();
	}

	public void OnPointerDown (PointerEventData eventData){
		playerController.isJumpBtnPushed = true;
	}

	public void OnPointerUp (PointerEventData eventData){
		playerController.isJumpBtnPushed = false;
		// The flag is already false when JumpBtnUp runs, so that call sees the button as released.
		playerController.JumpBtnUp ();
	}
}
