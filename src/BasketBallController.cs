/*
 * Plays a sound on every collision. The first time the ball enters a Basket-tagged trigger, it
 * plays a second sound, adds one to the global dunk count and logs an analytics event. The flag is
 * never reset here, so each ball counts at most once.
 */
using UnityEngine;
using DG.Tweening;
using GameAnalyticsSDK;

public class BasketBallController : MonoBehaviour
{
	public AudioClip basketBallCollisionClip;
	public AudioClip basketBallTriggerClip;

	private AudioSource audioSource;

	private bool triggered;

	private void Awake()
	{
		audioSource = GetComponent<AudioSource>();
	}

	private void OnCollisionEnter(Collision other)
	{
		audioSource.PlayOneShot(basketBallCollisionClip);
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Basket") && !triggered)
		{
			triggered = true;
			audioSource.PlayOneShot(basketBallTriggerClip);
			GameConstants.basketBallDunked++;
			GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + " : Difficulty : " + GameConstants.currentDifficulty.ToString()+ " : Score "+ GameConstants.basketBallDunked, GameConstants.selectedLevel);
		}

	}
}
