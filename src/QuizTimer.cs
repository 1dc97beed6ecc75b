/*
 * Runs a countdown clock for a quiz. SetQuizTimer derives the needle speeds, the bar fill rate and
 * the alert point from the quiz length, then starts two repeating calls. One fills the outer bar
 * every 0.1 seconds and checks for the alert and for time-up, and the other takes one second off
 * the remaining time. When the bar is full the time-up flag is set and an offer is placed.
 * Accepting adds part of the quiz time back through TimerRevived, while OnCancelOffer disqualifies
 * the player and fails the level.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Utility;
using UnityStandardAssets.CrossPlatformInput;



public class QuizTimer : MonoBehaviour
{

    public float quizTime;

    /// <summary>
    /// Share of the quiz time, as a percentage, that is left when the alert starts.
    /// </summary>
    public float clockAlertPercentage = 10f;
    /// <summary>
    /// Share of quizTime, as a percentage, that a revival gives back.
    /// </summary>
    public float timerRevivalPercentage = 50f;

    public Image quizTimerOuterBar;

    public AutoMoveAndRotate hourNeedle;
    public AutoMoveAndRotate minuteNeedle;

    public AudioSource audioSource;
    public AudioClip clockAlertClip;
    public AudioClip clockAlarmClip;

    float currentTime;
    float quizTimerOuterBarRate;

    float startAlertDelay;

    bool alertTriggered;

    TweenScale scaleTweener;

    // Use this for initialization
    void Start()
    {
        GameConstants.timeUp = false;
    }


    public void SetQuizTimer(float quizTime)
    {
        currentTime = quizTime;
        // Over quizTime seconds the hour needle turns 30 degrees and the minute needle a full 360.
        hourNeedle.rotateDegreesPerSecond.value = new Vector3(0f, 0f, 30f / quizTime);
        minuteNeedle.rotateDegreesPerSecond.value = new Vector3(0f, 0f, 360f / quizTime);
        // Adding this every 0.1 seconds fills the bar from 0 to 1 in quizTime seconds; for a
        // 60-second quiz it is about 0.00167 per tick.
        quizTimerOuterBarRate = 0.1f / quizTime;

        // For a 60-second quiz and 10 percent, the alert starts when 6 seconds remain.
        startAlertDelay = GetAlertPercentage(quizTime, clockAlertPercentage);

        ActiveClock();
    }

    /// <summary>
    /// Restarts the clock without adding time.
    /// </summary>
    public void Revived() {
        ActiveClock(true);
    }

    void ActiveClock(bool revived) {
        // The repeats still run after time is up; they are restarted, not doubled.
        CancelInvoke("FillQuizTimerOuterBar");
        CancelInvoke("DecreaseTime");
        InvokeRepeating("FillQuizTimerOuterBar", 0.1f, 0.1f);
        InvokeRepeating("DecreaseTime", 1f, 1f);

        // Plays the alert at once when the bar is already within the alert share of full, for
        // example at 0.9 or more with 10 percent.
        float currentPercentage = GetPercentage(quizTimerOuterBar.fillAmount);
        float clockPercentage = 100 - clockAlertPercentage;
        if (currentPercentage >= clockPercentage) {
            PlayAlertClip();
        }

        quizTimerOuterBar.gameObject.SetActive(true);
        hourNeedle.gameObject.SetActive(true);
        minuteNeedle.gameObject.SetActive(true);

    }

    void ActiveClock()
    {
        // Unlike ActiveClock(bool), this form does not cancel existing repeats before starting new
        // ones.
        InvokeRepeating("FillQuizTimerOuterBar", 0.1f, 0.1f);
        InvokeRepeating("DecreaseTime", 1f, 1f);

        quizTimerOuterBar.gameObject.SetActive(true);
        hourNeedle.enabled = true;
        minuteNeedle.enabled = true;
    }

    void DecreaseTime()
    {
        currentTime--;
    }

    /// <summary>
    /// Stops both repeats whenever the object is disabled, including after MakeLevelFailed hides
    /// it.
    /// </summary>
    void OnDisable()
    {
        if (IsInvoking("FillQuizTimerOuterBar"))
        {
            CancelInvoke("FillQuizTimerOuterBar");
        }
        if (IsInvoking("DecreaseTime"))
        {
            CancelInvoke("DecreaseTime");
        }

    }

    float GetPercentage(float value) {
        return value * 100f;
    }

    float GetAlertPercentage(float value, float percentage) {
        return (value * percentage) / 100f;
    }

    void PlayAlertClip() {
        scaleTweener = GetComponent<TweenScale>();
        scaleTweener.PlayForward();
        audioSource.clip = clockAlertClip;
        audioSource.loop = true;
        audioSource.Play();
    }

    /// <summary>
    /// Plays the alarm once and stops the audio after 3 seconds.
    /// </summary>
    void PlayAlarmClip() {
        
        StopPlayingSound();
        
        audioSource.loop = false;
        audioSource.clip = clockAlarmClip;
        audioSource.Play();

        Invoke("StopPlayingSound", 3f);
    }

    void StopPlayingSound() {
        audioSource.Stop();
    }



    void FillQuizTimerOuterBar()
    {
        quizTimerOuterBar.fillAmount += quizTimerOuterBarRate;

        if (currentTime <= startAlertDelay && !alertTriggered) {
            alertTriggered = true;
            PlayAlertClip();
        }

        // Disabling the tween latches time-up, so the offer is placed only once each time the
        // clock runs out.
        if(quizTimerOuterBar.fillAmount >= 1 && scaleTweener.enabled) {            
            GameConstants.timeUp = true;
            PlaceOffer.Instance.PlaceOfferNow(1);
            scaleTweener.enabled = false;
        }
    }

    public void RewardMoreTime()
    {
        TimerRevived();
    }

    public void OnCancelOffer() {
        GameConstants.achievementStatus = AchievementStatus.Disqualified;
        // Failing the level is delayed 1 second; MakeLevelFailed then hides this object, which
        // cancels the repeats.
        Invoke("MakeLevelFailed", 1f);
        GameConstants.timeUp = true;

    }

    void MakeLevelFailed() {
        
        ObjectivesManager.instance.MakeLevelFail();
        gameObject.SetActive(false);
    }

    float GetPercentagedValue(float value) {
        return (value * timerRevivalPercentage) / 100f;
    }

    

    public void TimerRevived() {
        // With timerRevivalPercentage 50 and a 60-second quiz, 30 seconds are added, the hour
        // needle is set to 15 degrees, the minute needle to 180 and the bar to 0.5.
        float percentageValue = GetPercentagedValue(quizTime);
        currentTime += percentageValue;

        float hourAngle = GetPercentagedValue(30f);
        hourAngle = 30f - hourAngle;

        hourNeedle.transform.eulerAngles = new Vector3(hourNeedle.transform.eulerAngles.x, hourNeedle.transform.eulerAngles.y, hourAngle);

        float minuteAngle = GetPercentagedValue(360f);
        minuteAngle = 360f - minuteAngle;

        minuteNeedle.transform.eulerAngles = new Vector3(minuteNeedle.transform.eulerAngles.x, minuteNeedle.transform.eulerAngles.y, minuteAngle);

        float barFill = GetPercentagedValue(1f);
        barFill = 1f - barFill;

        quizTimerOuterBar.fillAmount = barFill;
        GameConstants.timeUp = false;
        // The alert, and with it the time-up latch, can fire again before the clock runs out.
        alertTriggered = false;
        ActiveClock(true);
    }
}
