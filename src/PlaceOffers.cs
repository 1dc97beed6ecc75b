/*
 * Shows one of the configured offers in a tweened dialog and resolves it through a rewarded ad or
 * a cancel. PlaceOfferNow fills the dialog from allOffers and fires OnOfferPlace. For limited-time
 * offers it also schedules CencelOffer after 5 seconds. Reward, subscribed to ConsoliAds'
 * rewarded-video completion while enabled, and CencelOffer each stop that timer, close the dialog
 * and fire their own event. Each step logs a GameAnalytics design event built from the level, the
 * difficulty and the offer name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using GameAnalyticsSDK;

/// <summary>
/// One offer set up in the inspector; its three UnityEvents carry the game effects for shown,
/// rewarded and cancelled.
/// </summary>
[System.Serializable]
public class Offer
{
    public string name;
    public Sprite icon;
    public string offer;
    public bool limitedTimeOffer;
    public UnityEvent OnOfferPlace;
    public UnityEvent OnWatchedRewardedVideo;
    public UnityEvent OnCencelOffer;
}

public class PlaceOffer : MonoBehaviour
{
    public static PlaceOffer Instance;
    public Offer[] allOffers;
    Offer curOffer;
    [Header("UI Elements")]
    public TweenPosition offerDlgTween;
    public TweenScale iconAnim;
    public Image offerIcon;
    public Text offerTxt;
    public TweenPosition videoNotAvailable;

    void Awake()
    {
        // Only the first instance registers; a later one leaves Instance pointing at the first.
        if(Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        // Preloads a rewarded video so one may be ready when the player asks for it.
        ConsoliAds.Instance.LoadRewarded(AdTriggers.OFFERWALL_REWARD_VIDEO);
    }

    public void PlaceOfferNow(int index)
    {
        // index must lie within allOffers; cancelling first stops a timeout left over from an
        // earlier offer from closing this one.
        CancelInvoke("CencelOffer");
        curOffer = allOffers[index];
        offerIcon.sprite = curOffer.icon;
        offerTxt.text = curOffer.offer;
        iconAnim.ResetToBeginning();
        iconAnim.PlayForward();
        offerDlgTween.ResetToBeginning();
        offerDlgTween.PlayForward();
        curOffer.OnOfferPlace.Invoke();

        if(curOffer.limitedTimeOffer)
        {
            Invoke("CencelOffer", 5);
        }

        GameAnalytics.NewDesignEvent("Progression_Normal:Level_"+GameConstants.selectedLevel+ " : Difficulty : "+ GameConstants.currentDifficulty.ToString()+ "Offer Placed Is : "+curOffer.name, GameConstants.selectedLevel);
    }

    /// <summary>
    /// After showing a video it requests the next one. When none is ready, it shows a notice that
    /// slides back after 2 seconds. curOffer must already be set, because the analytics string
    /// reads its name.
    /// </summary>
    public void watchRewardedVideoToAvailOffer()
    {
        if(ConsoliAds.Instance.IsRewardedVideoAvailable(AdTriggers.OFFERWALL_REWARD_VIDEO))
        {
            ConsoliAds.Instance.ShowRewardedVideo(AdTriggers.OFFERWALL_REWARD_VIDEO);
            ConsoliAds.Instance.LoadRewarded(AdTriggers.OFFERWALL_REWARD_VIDEO);
        }
        else
        {
            videoNotAvailable.ResetToBeginning();
            videoNotAvailable.PlayForward();
            Invoke("HideVideoNotAvailableDlg", 2);
        }

        GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + " : Difficulty : " + GameConstants.currentDifficulty.ToString() + "Offer Placed Is : " + curOffer.name +" : WatchVideo_BtnClick", GameConstants.selectedLevel);
    }

    public void HideVideoNotAvailableDlg()
    {
        videoNotAvailable.PlayReverse();
    }

    public void CencelOffer()
    {
        CancelInvoke("CencelOffer");
        iconAnim.enabled = false;
        offerDlgTween.PlayReverse();
        curOffer.OnCencelOffer.Invoke();
        GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + " : Difficulty : " + GameConstants.currentDifficulty.ToString() + "Offer Placed Is : " + curOffer.name + " : OfferCencel_BtnClick", GameConstants.selectedLevel);
    }

    /// <summary>
    /// Runs on any rewarded-video completion while enabled and grants whichever offer is current.
    /// </summary>
    public void Reward()
    {
        CancelInvoke("CencelOffer");
        curOffer.OnWatchedRewardedVideo.Invoke();
        iconAnim.enabled = false;
        offerDlgTween.PlayReverse();
        GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + " : Difficulty : " + GameConstants.currentDifficulty.ToString() + "Offer Placed Is : " + curOffer.name + " : Reward_Given", GameConstants.selectedLevel);
    }

    void OnEnable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent += this.Reward;
    }

    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= this.Reward;
    }


}
