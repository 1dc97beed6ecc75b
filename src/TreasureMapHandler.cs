/*
 * Fills a map image in steps. Every enable replays the scale tween and raises the target fill by
 * amountTofill, so four enables at 0.25 reach 1. AnimateImageFill then animates toward the target
 * and notifies ObjectivesManager when the fill arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class TreasureMapHandler : MonoBehaviour {
	public TweenScale scaleTweener;

	public Image mapImage;

	public float currentAmountToFill = 0f;
	public bool animateImageFill;
	public float fillRatio = 0f;

	public int loopCount = 25;
	public float amountTofill = 0.25f;
	public float fillFactor = 0.01f;
	public float amountToAddInFillRatio = 0.1f;

	void OnEnable()
	{
		// Reset the animation to play again on enable.
		scaleTweener.ResetToBeginning();
		scaleTweener.PlayForward();
		currentAmountToFill += amountTofill;
	}

	public void AnimateImageFill()
	{
		animateImageFill = true;
	}
		
	void Start () {
		
	}

	void Update ()
	{
		if (animateImageFill)
		{
			mapImage.fillAmount = Mathf.Lerp(mapImage.fillAmount,currentAmountToFill, fillRatio * Time.deltaTime);
			// fillRatio grows by 0.1 per frame, so Lerp's clamped t eventually reaches 1 and lands
			// exactly on the target, which lets the check below succeed.
			fillRatio += amountToAddInFillRatio;
			if (mapImage.fillAmount >= currentAmountToFill)
			{
				animateImageFill = false;
				ObjectivesManager.instance.ObjectiveUpdater();
				mapImage.fillAmount = currentAmountToFill;
				fillRatio = 0;
			}
		}
	}
}
