/*
 * Drives a dunk tutorial. DunkBall swaps the looping ball for the dunking ball, restarts the
 * button's rotation tween and the ball's position and scale tweens, and shows a pressed thumb for
 * 0.3 seconds. ResetTutorial swaps the balls back and restarts the looping ball's position tween.
 */
using UnityEngine;

public class BasketBallTutorial : MonoBehaviour {

	public GameObject tweeningBall;
	public GameObject dunkingBall;
	public GameObject dunkButton;
	public GameObject thumbIdle;
	public GameObject thumbPressed;
	public TweenPosition dunkingBallPosTween;
	public TweenScale dunkingBallScaleTween;

	public void DunkBall()
	{
		tweeningBall.SetActive(false);
		dunkingBall.SetActive(true);

		// ResetToBeginning before PlayForward makes each tween replay from its start on every
		// dunk.
		dunkButton.GetComponent<TweenRotation>().ResetToBeginning();
		dunkButton.GetComponent<TweenRotation>().PlayForward();

		dunkingBall.GetComponent<TweenPosition>().ResetToBeginning();
		dunkingBall.GetComponent<TweenPosition>().PlayForward();

		dunkingBall.GetComponent<TweenScale>().ResetToBeginning();
		dunkingBall.GetComponent<TweenScale>().PlayForward();

		TapOnShootButton();
	}

	void TapOnShootButton()
	{
		thumbIdle.SetActive(false);
		thumbPressed.SetActive(true);
		Invoke("ReleaseShootButton", 0.3f);
	}

	void ReleaseShootButton()
	{
		thumbIdle.SetActive(true);
		thumbPressed.SetActive(false);
	}

	public void ResetTutorial()
	{
		tweeningBall.SetActive(true);
		dunkingBall.SetActive(false);
		tweeningBall.GetComponent<TweenPosition>().ResetToBeginning();
		tweeningBall.GetComponent<TweenPosition>().PlayForward();
	}
}
