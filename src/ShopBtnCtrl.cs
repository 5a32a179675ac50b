using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Expandable shop panel. This button sits under a panel (the parent) inside a list (the
/// grandparent). Opening one panel closes its siblings, and the list height is kept equal to the
/// sum of the panel heights.
/// </summary>
public class ShopBtnCtrl : MonoBehaviour
{
    public RectTransform upsideTransform;
    public bool isOpen;
    public bool isClose;
    public bool isOpened;
    public ScrollRect scrollRect;

    public float upSize;
    public int idx; // AviableItem Index

    private List<ShopBtnCtrl> childList;

    private RectTransform parentRectTransform;
    private float halfPI = Mathf.PI / 2;
    private float slideSpeed = 2;

    private float nowSizePI;
    private float baseSize;

    private Transform grandParent;
    private RectTransform gpRectTr;
    private RectTransform scrollRectTr;
    private float scrollPosY;
    private float scrollSizeY;
    
    private MainCanvasCtrl canvasCtrl;

    // Use this for initialization
    void Start ()
    {
        canvasCtrl = GameObject.Find("Canvas").GetComponent<MainCanvasCtrl>();  // fine Canvas for call function
        isOpen = isClose = isOpened = false;
        nowSizePI = 0f;

        // parent info
        parentRectTransform = transform.parent.GetComponent<RectTransform>();
        baseSize = parentRectTransform.sizeDelta.y;

        // grand parent info
        grandParent = transform.parent.parent;
        gpRectTr = grandParent.GetComponent<RectTransform>();
        scrollRectTr = scrollRect.gameObject.GetComponent<RectTransform>();

        // BtnItem get child info
        childList = new List<ShopBtnCtrl>();

        // Starts at 1, so the list's first child is never treated as a panel. Every other panel
        // needs a BtnItem child with this component.
        for (int i = 1; i < grandParent.childCount; i++)
        {
            // what about myself?
            if (grandParent.GetChild(i) != transform.parent)
            {
                // add other child
                Transform other = grandParent.GetChild(i).Find("BtnItem");
                childList.Add(other.GetComponent<ShopBtnCtrl>());
            }
        }
        
        // Scroll info
        scrollPosY = scrollRectTr.position.y;
        // Uses the screen height minus 40 pixels as the visible scroll height.
        scrollSizeY = Screen.height - 40;
    }

    // Update is called once per frame
    void Update ()
    {
		// nowSizePI runs from 0 to PI/2 and the height follows its sine, so the slide eases out.
		// Opening takes about 0.79 s; closing runs 1.5 times faster, about 0.52 s.
		if(isOpen && nowSizePI < halfPI)
        {
            nowSizePI += Time.deltaTime * slideSpeed;
            if(nowSizePI > halfPI)
            {
                nowSizePI = halfPI;
                isOpen = false;
                isOpened = true;
            }
            scrollSizeUpdate();
        }
        else if (isClose && nowSizePI > 0)
        {
            nowSizePI -= Time.deltaTime * slideSpeed * 1.5f;
            if (nowSizePI < 0)
            {
                nowSizePI = 0;
                isClose = false;
                isOpened = false;
            }
            scrollSizeUpdate();
        }

        // parent Rect set
        float s = Mathf.Sin(nowSizePI) * upSize + baseSize;
        // Height runs from baseSize when closed to baseSize + upSize when open.
        parentRectTransform.sizeDelta = new Vector2(0, s);

        // parent position set
        float y = upsideTransform.localPosition.y - upsideTransform.sizeDelta.y;
        // Places this panel right under the bottom edge of upsideTransform.
        parentRectTransform.localPosition = new Vector2(0, y);

        // btn set scale
        transform.GetChild(1).localScale = Vector3.one * (Mathf.Sin(nowSizePI) + 1);

        // if open is true, scroll pos set ( do not lower that size )
        if(isOpen)
        {
            // pos set
            float p = scrollPosY + (parentRectTransform.localPosition.y + gpRectTr.localPosition.y);

            // max pos = size + pos (size is bottom's size) 
            float bsy = parentRectTransform.sizeDelta.y;

            // p - size
            if (p - bsy < scrollPosY - scrollSizeY)
            {
                // gp pos update
                Vector3 a = gpRectTr.localPosition;
                // While opening, moves the list up if the panel's bottom would drop below the
                // visible area, so the growing panel stays in view.
                a.y = -parentRectTransform.localPosition.y + bsy - scrollSizeY;
                gpRectTr.localPosition = a;
            }
        }
    }

    private void scrollSizeUpdate()
    {
        // grand parent Rect set, with this panel's height for the new nowSizePI, which Update sets
        // on the panel only after this call
        float size = Mathf.Sin(nowSizePI) * upSize + baseSize;
        foreach (ShopBtnCtrl item in childList)
        {
            size += item.parentRectTransform.sizeDelta.y;
        }

        gpRectTr.sizeDelta = new Vector2(0, size);
    }

    public void SetOpenClose()
    {
        // Ignored while a slide is in progress.
        if (isOpen || isClose)
        {
            return;
        }

        if (isOpened)
        {
            isClose = true;
        }
        else
        {
            isOpen = true;

            // Set Item from planet's active useritem 
            GlobalInfo.mainCtrl.ResetPlanetItemChoice(idx);

            // tutorial off
            if (GlobalInfo.isTutorialOn && GlobalInfo.tutorialStep == 17)
            {
                canvasCtrl.HideTutorial();
            }
        }

        if (isOpen)
        {
            // Opening one panel starts closing every other panel that is open or opening.
            foreach (ShopBtnCtrl item in childList)
            {
                if (item.isOpened || item.isOpen)
                {
                    item.isOpen = false;
                    item.isClose = true;
                }
            }
        }
    }
}
