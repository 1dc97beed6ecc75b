/*
 * When a BasketBall-tagged collider enters, the net's first scale tween plays. Half a second later
 * the second one plays and the trigger re-arms; until then, further entries are ignored.
 */
using UnityEngine;

public class BaketBallNetBasket : MonoBehaviour {

	public GameObject basketBallNet;

	public TweenScale[] netScaleTweener;

	private bool trigger;


	// Use this for initialization
	void Awake ()
	{
		netScaleTweener = basketBallNet.GetComponents<TweenScale>();
	}

	void Start () {
		
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("BasketBall") && !trigger)
		{
			trigger = true;

			netScaleTweener[0].ResetToBeginning();
			netScaleTweener[0].PlayForward();

			Invoke("ResetTrigger", 0.5f);
		}
	}

	void ResetTrigger()
	{
		netScaleTweener[1].ResetToBeginning();
		netScaleTweener[1].PlayForward();
		trigger = false;
	}
}
