/*
 * Cycles a UI Image through dinoImages on a repeating timer and, if playSound is set, plays the
 * attached AudioSource once after three seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimateDino : MonoBehaviour {

	public float spriteChangeRate = 0.3f;

	public Sprite[] dinoImages;

	public bool playSound;

	private Image image;

	private AudioSource audioSource;

	private int spriteCounter;

	private bool invoked;

	// Use this for initialization
	void Start () {
		// Both timers use scaled time, so a time scale of zero left by an earlier scene would stop
		// them.
		Time.timeScale = 1;
		image = GetComponent<Image> ();
		if(playSound)
		{
			audioSource = GetComponent<AudioSource> ();
			Invoke ("Shout", 3f);
		}
		InvokeRepeating ("UpdateSprite", spriteChangeRate, spriteChangeRate);
	}

	void Shout()
	{
		audioSource.Play ();
	}
	
	void UpdateSprite () {
		spriteCounter++;
		// The counter wraps to 0 at the array length, so with three sprites the shown indexes run
		// 1, 2, 0, 1.
		if(spriteCounter == dinoImages.Length)
			spriteCounter = 0;
		image.sprite = dinoImages [spriteCounter];
	}
}
