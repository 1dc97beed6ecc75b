using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundAudioSourcePlayer : MonoBehaviour {

	public string gamePlaySceneName = "GamePlay";

    private static SoundAudioSourcePlayer _instance;

    /// <summary>
    /// The first instance persists across scene loads; any later copy is destroyed.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            //If I am the first instance, make me the Singleton
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            //If a Singleton already exists and you find
            //another reference in scene, destroy it!
            if (this != _instance)
                Destroy(this.gameObject);
        }
    }

	void Start(){
		// Checks once per second after a 1 s delay, so removal can lag up to a second after the
		// gameplay scene becomes active.
		InvokeRepeating ("DestroyThisObject", 1, 1);
	}

	void DestroyThisObject()
	{
		if (SceneManager.GetActiveScene ().name == gamePlaySceneName) {
			// Removed at once, so Instance compares equal to null afterward and the getter
			// searches again.
			DestroyImmediate (gameObject);
		}
	}
    public static SoundAudioSourcePlayer Instance
    {
        get
        {
            // Fallback for access before Awake: adopts any instance found and marks it persistent.
            if (_instance == null)
            {
                _instance = FindObjectOfType<SoundAudioSourcePlayer>();
                if (_instance != null && _instance.gameObject != null)
                {
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }
            return _instance;
        }
    }
}
