/*
 * Keeps the PlayerController's run flag true only while the run button is held down; playerCtrObj
 * must carry a PlayerController when Start runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BtnRunCtr : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public GameObject playerCtrObj;

	private PlayerController playerController;

	// Use this for initialization
	void Start () {
		playerController = playerCtrObj.GetComponent<PlayerController> ();
	}

	public void OnPointerDown (PointerEventData eventData){
		playerController.isRunBtnPushed = true;
	}

	public void OnPointerUp (PointerEventData eventData){
		playerController.isRunBtnPushed = false;
	}
}
