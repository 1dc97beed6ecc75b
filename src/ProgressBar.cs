/*
 * Runs a hold-to-fill bar: each frame the action button is held adds fillImageRate, each frame it
 * is not held removes emptyImageRate, and reaching full reports the objective once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

public class ProgressBar : MonoBehaviour {

    public Image progressFillImage;

    bool imageFilled;
    public float fillImageRate = 0.01f;
    public float emptyImageRate = 0.05f;

    public string actionButton = "Action";


    // Use this for initialization
    void Start() {
    }

    void OnEnable() {
        imageFilled = false;
        progressFillImage.fillAmount = 0f;
    }

    // Update is called once per frame
    void Update() {
        // The rates are per frame, so at 0.01 the bar fills after 100 held frames and one released
        // frame undoes five; the latch stops all updates once the bar is full, until the object is
        // re-enabled.
        if (!imageFilled) {
            if (CrossPlatformInputManager.GetButton(actionButton)) {
                progressFillImage.fillAmount += fillImageRate;
            }

            if (!CrossPlatformInputManager.GetButton(actionButton)) {
                progressFillImage.fillAmount -= emptyImageRate;
            }

            if (progressFillImage.fillAmount == 1f) {
                imageFilled = true;

                ObjectivesManager.instance.ObjectiveUpdater();
            }
        }
    }

}
