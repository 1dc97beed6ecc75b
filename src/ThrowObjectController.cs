/*
 * Runs a basketball shooting round. Each throw spawns a ball pushed toward the active target
 * point, with a 2 s cooldown and a ten-ball budget kept in GameConstants. Start picks the target
 * by difficulty and starts a coroutine that offers boosters at set times, and ActivateBoost
 * switches to alternative target points for 20 s. Two seconds after the last ball, fewer than five
 * dunks pauses time and shows an offer, from which AddMoreTries resumes play. Otherwise
 * RunOutOfTries hides the controls and turns the dunk count into a medal or a failure.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using GameAnalyticsSDK;

public class ThrowObjectController : MonoBehaviour {

	public GameObject objectToThrowPrefab;
	public string buttonName = "Action";

	public Transform[] targetPoint;
	public Transform[] onBoostTargetPoint;

	public GameObject hitPointObject;
	public GameObject ballShootButton;

	public float firingAngle = 45f;
	public float force = 10f;
	public float forceAlongXAxis = 10f;
	public float angleMultipleFactor = 5.79808f;

	/// <summary>
	/// While true, throws aim at onBoostTargetPoint instead of targetPoint; ActivatedBoost sets and
	/// clears it.
	/// </summary>
	public bool onBoost ;

	// VALUES of Boosters.
	public float[] placeOfferAfterIntervals;

	/// <summary>
	/// Set to 0, 1 or 2 from the difficulty, so both target arrays need an entry at that index.
	/// </summary>
	private int targetPointNo;

	private Transform myTransform;
	private bool dunked = false;
	/// <summary>
	/// Cleared only by RunOutOfTries, which ends throwing for the round.
	/// </summary>
	private bool ballAvailable = true;
	private float dunkInterval = 2f;

	void Awake () {
		myTransform = transform;
	}

	void Start () {
		GameConstants.basketBallTries = 10;
		GameConstants.basketBallDunked = 0;
		// A difficulty matching no case leaves targetPointNo at 0.
		switch (GameConstants.currentDifficulty) {
		case DifficultyType.Easy:
			targetPointNo = 0;
			break;
		case DifficultyType.Medium:
			targetPointNo = 1;
			break;
		case DifficultyType.Hard:
			targetPointNo = 2;
			break;
		}

		targetPoint [targetPointNo].gameObject.SetActive (true);

		//--- Boosters.
		StartCoroutine (OfferBoosters ());
	}


	IEnumerator OfferBoosters()
	{
		// The waits run one after another, so each interval counts from the previous offer:
		// intervals {10, 15} offer near 10 s and 25 s. WaitForSeconds uses scaled time, so a pause
		// delays them.
		for (int i = 0; i < placeOfferAfterIntervals.Length; i++) {
			// Wait for a pre - defined instance to offer the boost.
			yield return new WaitForSeconds(placeOfferAfterIntervals[i]);

			// Holds the offer while no tries are left, such as during the end-of-round pause.
			yield return new WaitUntil (() => GameConstants.basketBallTries > 0);

			if(!onBoost)
			{
				PlaceOffer.Instance.PlaceOfferNow (3);
			}
		}
	}



	// Update is called once per frame
	void Update () {
		// GetKey stays true while space is held, so holding it throws again each time the cooldown
		// ends.
		if (Input.GetKey ("space") || CrossPlatformInputManager.GetButtonDown (buttonName)) {
			if (!dunked && ballAvailable) {
				dunked = true;
				Dunk ();
				GameConstants.basketBallTries--;
				if (GameConstants.basketBallTries == 0) {
					// The round is decided once the last ball has had its 2 s to land.
					Invoke ("LastBallLanded", 2f);
				}
			}
		}

		// The cooldown counts down scaled time, so it freezes while the game is paused.
		if (dunked) {
			if (dunkInterval <= 0) {
				dunkInterval = 2f;
				dunked = false;
			} else
				dunkInterval -= Time.deltaTime;
		}
	}
						

	/// <summary>
	/// Runs 2 s after the last ball. Invoke and WaitForSeconds stop at time scale 0, so after the
	/// pause below nothing scheduled runs until AddMoreTries or RunOutOfTries sets the scale back
	/// to 1.
	/// </summary>
	void LastBallLanded()
	{
		// Offer Boosters.
		if (GameConstants.basketBallDunked < 5) {

			TimeScaleChange ();
			PlaceOffer.Instance.PlaceOfferNow (0);
		}
		else
			RunOutOfTries ();
	}

	public void TimeScaleChange()
	{
		Time.timeScale = 0f;
	}

	public void RunOutOfTries()
	{
		// Set the time scale back to normal.
		Time.timeScale = 1f;
		

		ballAvailable = false;
		targetPoint [targetPointNo].gameObject.SetActive (false);
		ballShootButton.SetActive (false);
		hitPointObject.SetActive (false);

		// Dunk thresholds: 0 to 4 fails after 1.5 s, which needs the time scale restored above; 5
		// to 6 gives bronze, 7 to 8 silver, and 9 or more gold.
		if (GameConstants.basketBallDunked < 5) {
			GameConstants.achievementStatus = AchievementStatus.Disqualified;
			Invoke ("MakeLevelFailed", 1.5f);
		} else if (GameConstants.basketBallDunked < 7) {
			GameConstants.achievementStatus = AchievementStatus.Bronze;
			ObjectivesManager.instance.ObjectiveUpdater();
		} else if (GameConstants.basketBallDunked < 9) {
			GameConstants.achievementStatus = AchievementStatus.Silver;
			ObjectivesManager.instance.ObjectiveUpdater();
		} else if (GameConstants.basketBallDunked >= 9) {
			GameConstants.achievementStatus = AchievementStatus.Gold;
			ObjectivesManager.instance.ObjectiveUpdater();
		}
	}

	public void AddMoreTries()
	{
		// Adds five balls to a count of 0, so the fifth new throw again triggers the end-of-round
		// check.
		GameConstants.basketBallTries+=5;
		Time.timeScale = 1f;
	}

	void MakeLevelFailed()
	{
		ObjectivesManager.instance.MakeLevelFail ();
	}
		

	void Dunk()
	{
		GameObject projectile = Instantiate (objectToThrowPrefab, myTransform.position, myTransform.rotation);

		float cosFiringAngle = Mathf.Cos(firingAngle * Mathf.Deg2Rad);
		float sinFiringAngle = Mathf.Sin(firingAngle * Mathf.Deg2Rad);

		if (!onBoost) {
			hitPointObject.transform.localPosition = targetPoint[targetPointNo].localPosition; 
			targetPoint [targetPointNo].gameObject.SetActive (false);
		} else {
			hitPointObject.transform.localPosition = onBoostTargetPoint[targetPointNo].localPosition; 
			onBoostTargetPoint [targetPointNo].gameObject.SetActive (false);
		}

		hitPointObject.SetActive (true);

		// Tries are counted down after this, so the target comes back after the last throw too,
		// before the round is decided: it is there again if more tries are bought.
		if(GameConstants.basketBallTries > 0)
			Invoke ("DisableHitPointObject", 2f);

		if (!onBoost) {
			// Sideways force scales with the target's local x, so x = 0.5 gives about 2.9. With
			// the defaults of 45° and force 10, the up and backward components are each about
			// 7.07.
			forceAlongXAxis = targetPoint[targetPointNo].localPosition.x * angleMultipleFactor;
		} else {
			forceAlongXAxis = onBoostTargetPoint[targetPointNo].localPosition.x * angleMultipleFactor;
		}

		projectile.GetComponentInChildren<Rigidbody>().AddForce (forceAlongXAxis, sinFiringAngle * force, -(cosFiringAngle * force));

		GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + " : Difficulty : "+GameConstants.currentDifficulty+" : Ball_Thrown", GameConstants.selectedLevel);
	}

	public void ActivateBoost()
	{
		StartCoroutine (ActivatedBoost ());
		BoosterActivatedEffect.Instance.PlayEffectOn (20f);
	}

	/// <summary>
	/// Both target sets switch back after 20 s, matching the effect length passed in ActivateBoost.
	/// </summary>
	public IEnumerator ActivatedBoost()
	{
		onBoost = true;
		targetPoint [targetPointNo].gameObject.SetActive (false);
		onBoostTargetPoint [targetPointNo].gameObject.SetActive (true);
		yield return new WaitForSeconds (20f);
		onBoost = false;
		onBoostTargetPoint [targetPointNo].gameObject.SetActive (false);
		targetPoint [targetPointNo].gameObject.SetActive (true);
	}

	/// <summary>
	/// Restores whichever target matches onBoost now, so a boost that ended during the 2 s brings
	/// back the normal target.
	/// </summary>
	void DisableHitPointObject()
	{
		if (onBoost) {
			onBoostTargetPoint [targetPointNo].gameObject.SetActive (true);
		} else {
			targetPoint [targetPointNo].gameObject.SetActive (true);	
		}
		hitPointObject.SetActive (false);
	}
}
