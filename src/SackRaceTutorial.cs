/*
 * Animates an Image fill as a tutorial bar. In the first phase, the fill lerps toward its target
 * with a growing factor until it passes 0.7 (speed bar) or drops to 0.4 (breath bar). After that
 * it swings between targets 0.75 and 0.35. The thumb icons show a press for 0.5 s every 0.7 s in
 * the first phase and every 1 s after it. The pointer follows the fill across 250 units.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SackRaceTutorial : MonoBehaviour
{
    public float lerpFactor = 0.5f;
    public RectTransform barPointer;
    public GameObject thumbIdle, thumbPressed;
    public bool isThumbPressd;
    public bool isSpeedBar = true;
    public float speedBarDestinedValue = 0.75f, breathBarDestinedValue = 0.35f;
    public float thresholdAchievedThumbPressedTimer = 1f;
    public float thresholdNotAchievedThumbPressedTimer = 0.7f;
    private Image progressBarImage;
    
    /// <summary>
    /// fillUp holds the current swing direction once the threshold is reached.
    /// </summary>
    [SerializeField] private bool startProgressing, thresholdAchieved, fillUp;
    private void Awake()
    {
        progressBarImage = GetComponent<Image>();
    }

    void Start()
    {
        StartProgress();        
    }

    void StartProgress()
    {
        startProgressing = true;
    }

    void ToggleThumbButtons()
    {
        if(isThumbPressd)
        {
            isThumbPressd = false;
            if(thumbPressed)
                thumbPressed.SetActive(false);
            if(thumbIdle)
                thumbIdle.SetActive(true);
        }
        else
        {
            isThumbPressd = true;
            if(thumbPressed)
                thumbPressed.SetActive(true);
            if(thumbIdle)
                thumbIdle.SetActive(false);
        }
    }

    void Update()
    {
        if (startProgressing)
        {
            if (thresholdAchieved)
            {
                // Below 0.45 the bar heads toward 0.75, and above 0.6 it heads toward 0.35;
                // between those values it keeps its direction, so the swing does not jitter.
                if (progressBarImage.fillAmount <= 0.45f)
                    fillUp = true;
                else if (progressBarImage.fillAmount >= 0.6f)
                    fillUp = false;

                if (fillUp)
                {
                    progressBarImage.fillAmount = Mathf.Lerp(progressBarImage.fillAmount, 0.75f, Time.deltaTime);                    
                }
                else
                {
                    progressBarImage.fillAmount = Mathf.Lerp(progressBarImage.fillAmount, 0.35f, Time.deltaTime);
                }
                
                thresholdAchievedThumbPressedTimer -= Time.deltaTime;
                if(thresholdAchievedThumbPressedTimer <= 0f)
                {
                    thresholdAchievedThumbPressedTimer = 1f;
                    // Toggles now and toggles back after 0.5 s, so a press is shown for half a
                    // second.
                    ToggleThumbButtons();
                    Invoke("ToggleThumbButtons", 0.5f);
                }
            }
            else
            {
                // Grows by 1 each second, so the bar catches up faster over time: starting at 0.5,
                // after 2 s the factor is 2.5.
                lerpFactor += Time.deltaTime;
                if (isSpeedBar)
                {
                    progressBarImage.fillAmount = Mathf.Lerp(progressBarImage.fillAmount, speedBarDestinedValue, lerpFactor * Time.deltaTime);
                    // The threshold sits below the 0.75 target because the lerp only approaches
                    // that target and would never reach it.
                    if (progressBarImage.fillAmount >= 0.7f)
                    {
                        thresholdAchieved = true;
                    }
                }
                else
                {
                    progressBarImage.fillAmount = Mathf.Lerp(progressBarImage.fillAmount, breathBarDestinedValue, lerpFactor * Time.deltaTime);
                    if (progressBarImage.fillAmount <= 0.4f)
                    {
                        thresholdAchieved = true;
                    }
                }
                
                thresholdNotAchievedThumbPressedTimer -= Time.deltaTime;
                if(thresholdNotAchievedThumbPressedTimer <= 0f)
                {
                    thresholdNotAchievedThumbPressedTimer = 0.7f;
                    ToggleThumbButtons();
                    Invoke("ToggleThumbButtons", 0.5f);
                }
            }

            UpdateBarPointer();
        }
    }

    void UpdateBarPointer()
    {
        // Maps fill 0–1 to x 0–250; for example, a fill of 0.6 gives 150.
        float position = Mathf.Clamp(progressBarImage.fillAmount * 250, 0, 250);
        barPointer.anchoredPosition = new Vector2(position, barPointer.anchoredPosition.y);
    }

}
