/*
 * Shows BoosterObj while the glow image's fill drains from full to empty over the given duration,
 * then hides it again. The first instance started becomes the static Instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BoosterActivatedEffect : MonoBehaviour {

	public static BoosterActivatedEffect Instance;

	public GameObject BoosterObj;

	public Image glow;

	void Start(){
		if (Instance == null) {
			Instance = this;
		}
	}

	public void PlayEffectOn(float duration){
		BoosterObj.SetActive (true);
		StartCoroutine (PlayEffect (duration));
	}

	IEnumerator PlayEffect(float duration)
	{
		glow.fillAmount = 1;
		while (glow.fillAmount > 0) {
			// The fill drops by deltaTime/duration each frame, so a 4-second boost empties it at
			// 0.25 per second.
			glow.fillAmount -= Time.deltaTime / duration;
			yield return null;
		}
		BoosterObj.SetActive (false);
	}
}
