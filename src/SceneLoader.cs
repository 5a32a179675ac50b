/*
 * Runs a splash sequence: a black background for one second, then white for four more, after which
 * the warning object and a localized loading text appear and the Main scene loads asynchronously
 * while the text's alpha pulses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public Material material;
    public MeshRenderer mesh;
    private bool loadScene;

    [SerializeField]
    private GameObject warningText;
    [SerializeField]
    private Text loadingText;

    // Use this for initialization
    void Start ()
    {
        loadScene = true;
        loadingText.text = string.Empty;

        // coroutine call
        StartCoroutine(LoadNewScene());

        // make background black
        material.color = Color.black;
    }
	
	// Update is called once per frame
	void Update ()
    {
		if(loadScene)
        {
            // PingPong moves alpha from 0 to 1 and back, one full cycle every two seconds.
            loadingText.color = new Color(loadingText.color.r, loadingText.color.g, loadingText.color.b, Mathf.PingPong(Time.time, 1f));
        }
	}

    IEnumerator LoadNewScene()
    {
        yield return new WaitForSeconds(1);

        material.color = Color.white;

        // Wait 4 second
        yield return new WaitForSeconds(4);

        warningText.SetActive(true);

        if(Application.systemLanguage == SystemLanguage.Korean) {
            loadingText.text = "로딩 중...";
        }
        else {
            loadingText.text = "Loading...";
        }

        // Load the new scene
        AsyncOperation async = SceneManager.LoadSceneAsync("Main");

        // Yielding each frame keeps the coroutine alive until the load completes.
        while (!async.isDone)
        {
            yield return null;
        }
    }
}
