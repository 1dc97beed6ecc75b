using UnityEngine;
using UnityEngine.UI;

public class BasketBallScoreManager : MonoBehaviour {

	public Text triesText;
	/// <summary>
	/// Rewritten every frame from the global counters. The target of 10 dunks is fixed in the text.
	/// </summary>
	public Text duckedText;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		triesText.text = "Tries: " + GameConstants.basketBallTries;
		duckedText.text = GameConstants.basketBallDunked + " / 10";
	}
}
