using UnityEngine;
using UnityEngine.UI;

public class SelectImgByLang : MonoBehaviour
{
    public Sprite defaultImg;
    public Sprite korImg;

	// Use this for initialization
	void Start ()
    {
        // Needs an Image on the same object. Any language other than Korean gets the default
        // sprite.
        Image i = GetComponent<Image>();

        if(Application.systemLanguage == SystemLanguage.Korean) {
            i.sprite = korImg;
        }
        else {
            i.sprite = defaultImg;
        }
	}
}
