/*
 * Eases a loading image's fill toward maxSliderValue every frame and marks the screen as Loading
 * for the ads manager. When the fill passes a random threshold, it destroys the persistent menu
 * audio object and enables the scene-loaded sound, once.
 */
using UnityEngine;
using UnityEngine.UI;

public class LerpSliderValue : MonoBehaviour {

    public float maxSliderValue;
	public Text percentageText;
	public Text percentageSign; 
	public float lerpSpeed;
    public float sliderMaxLimit;
    public float sliderMinLimit;
	public Color black;

	private float range;
    private bool sceneLoaded;
    public GameObject SceneLoadedSound;

    public Image loadingImage;
    public RectTransform footballTrans;

	void Awake(){
	}

	// Use this for initialization
	void Start () {
        loadingImage.fillAmount = 0f;
		// The threshold must not exceed maxSliderValue, which the fill only approaches, or the
		// threshold may never be reached.
		range = Random.Range (sliderMinLimit, sliderMaxLimit);
        if (AdsManager.Instance)
            AdsManager.Instance.screen = CurrentScreen.Loading;

    }
	
	// Update is called once per frame
	void Update () {
		
		// Each frame closes a deltaTime*lerpSpeed share of the remaining gap; with lerpSpeed 2 at
		// 60 fps that is about 3.3%, so the bar slows near the end.
		loadingImage.fillAmount = Mathf.Lerp (loadingImage.fillAmount, maxSliderValue, Time.deltaTime * lerpSpeed);
        footballTrans.anchoredPosition = new Vector2(Mathf.Clamp(footballTrans.anchoredPosition.x, 0f, 920f), footballTrans.anchoredPosition.y);
		if (loadingImage.fillAmount >= range && !sceneLoaded) {
            // The latch keeps the destroy and the sound activation from repeating on later frames.
            sceneLoaded = true;
            if (SoundAudioSourcePlayer.Instance != null)
            {
                Destroy(SoundAudioSourcePlayer.Instance.gameObject);
            }
            SceneLoadedSound.SetActive(true);
		}
	}

}
