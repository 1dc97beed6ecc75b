/*
 * When enabled, loads scene build index 4 in the background but holds activation. The scene is
 * activated only when LoadNow is called.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class myScript : MonoBehaviour
{
    public GameObject btn;
    public GameObject loadingBar;
    public Image loadingFillBG;

    private AsyncOperation asyncLoad;

    private float startTime;
    void Start()
    {
        Time.timeScale = 1;
    }
    void OnEnable()
    {
        StartCoroutine(LoadYourAsyncScene());

    }

    IEnumerator LoadYourAsyncScene()
    {

        startTime = Time.time;
        asyncLoad = SceneManager.LoadSceneAsync(4);
        asyncLoad.allowSceneActivation = false;

        while (!asyncLoad.isDone)
        {

            yield return null;
            Debug.Log("loading Stoped....");
        }
    }

    void Update()
    {
        // With activation held, progress stops at 0.9, so 0.85 means loading is done. The button
        // replaces the bar only after 8 seconds have also passed.
        if (asyncLoad.progress > 0.85f && (Time.time - startTime) > 8)
        {
            btn.SetActive(true);
            loadingBar.SetActive(false);
        }
    }

    public void LoadNow()
    {
        asyncLoad.allowSceneActivation = true;
    }
    public void activatePanel(GameObject go)
    {
        go.SetActive(true);
    }
}
