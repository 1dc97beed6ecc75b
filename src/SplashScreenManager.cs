/*
 * Marks the Splash screen for the ads manager, plays the named full-screen movie (input cancels
 * it), then starts loading build scene index 2 asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreenManager : MonoBehaviour
{
    public string splashName;

    private void Start()
    {
        if (AdsManager.Instance)
            AdsManager.Instance.screen = CurrentScreen.Splash;
        Handheld.PlayFullScreenMovie(splashName, Color.black, FullScreenMovieControlMode.CancelOnInput);
        SceneManager.LoadSceneAsync(2);
    }
}
