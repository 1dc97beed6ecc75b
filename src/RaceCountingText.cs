/*
 * Shows a countdown such as 3, 2, 1, GO! on a Text, plays a clip for each step and replays the
 * scale and alpha tweens. OnComplete moves to the next step and, once GO! has been shown, hides
 * the parent object.
 */
using UnityEngine;
using DG.Tweening;

using UnityEngine.UI;

public class RaceCountingText : MonoBehaviour {


    public AudioClip[] countingAuidoClips;

    AudioSource audioSource;
    TweenScale tweenScale;
    TweenAlpha tweenAlpha;

    Text countingText;

    public int totalCounting = 3;
    public int textCount = 3;

    bool countingEnded;

    // Use this for initialization
    void Start() {
        audioSource = GetComponent<AudioSource>();
        countingText = GetComponent<Text>();
        tweenScale = GetComponent<TweenScale>();
        tweenAlpha = GetComponent<TweenAlpha>();
        
    }

    void OnEnable() {
        textCount = totalCounting;
        countingEnded = false;

        // The zero-delay Invoke defers the first step, so on the first enable Start has already
        // cached the components.
        Invoke("StartCounting", 0f);
    }

    void StartCounting() {
        countingText.text = "" + textCount;
        if (textCount <= 3)
        {
            // Clips are indexed by the number shown, so four clips cover 3 down to 0, with GO!
            // using clip 0; counts above 3 show silently.
            audioSource.PlayOneShot(countingAuidoClips[textCount]);

        }
        textCount--;

        tweenAlpha.ResetToBeginning();
        tweenScale.ResetToBeginning();
        TweenCount();
    }

    public void OnComplete() {
        tweenAlpha.ResetToBeginning();
        tweenScale.ResetToBeginning();

        countingText.text = "";
        if (textCount <= 3)
        {
            audioSource.PlayOneShot(countingAuidoClips[textCount]);

        }

        if (textCount > 0) {
            countingText.text = "" + textCount;
            textCount--;
            TweenCount();
        }
        else if(textCount == 0) {
            countingText.text = "GO!";

            // The first call at zero shows GO! and tweens it; the next call replays clip 0 and
            // then deactivates the parent.
            if (!countingEnded)
                TweenCount();
            else 
                transform.parent.gameObject.SetActive(false);

            countingEnded = true;
        }
    }

    void TweenCount() {
        tweenScale.PlayForward();
        tweenAlpha.PlayForward();
    }
}
