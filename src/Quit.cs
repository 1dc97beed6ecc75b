/*
 * On application exit it reports the current ads screen as a stat if an AdsManager exists, and the
 * Escape key quits.
 */
using UnityEngine;

public class Quit : MonoBehaviour {

    void OnApplicationQuit() {
        if(AdsManager.Instance) {
            AdsManager.Instance.ShowStat("Game Quit with Current Screen: " + AdsManager.Instance.screen);
        }
    }

	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
    }
}
