/*
 * Gives the attached Image the Korean sprite at start when the system language is Korean,
 * otherwise the default sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectImgByLang : MonoBehaviour
{
    public Sprite defaultImg;
    public Sprite korImg;

	// Use this for initialization
	void Start ()
    {
        Image image = GetComponent<Image>();

        if(Application.systemLanguage == SystemLanguage.Korean) {
            image.sprite = korImg;
        }
        else {
            image.sprite = defaultImg;
        }
	}
}
