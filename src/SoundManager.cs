/*
 * Short effects play as one-shots on one shared AudioSource, while the cheer loops as that
 * source's own clip. The level and gameplay tracks are separate objects that are switched on and
 * off. A mute setting kept in PlayerPrefs under GameConstants.volume drives AudioListener.volume
 * and a pair of on/off icons. Other code reaches the manager through the lazily found static
 * instance.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public AudioSource common1;

    public GameObject gameSound;

    public GameObject levelCompleteCelebSound;

    public GameObject levelCompleteSound;

    public GameObject levelFailedSound;

    public AudioClip itemPickUpSound;

    public AudioClip buttonClick;

    public AudioClip textPrintClip;

    public AudioClip stampClip;

    public GameObject audioListner;

    public GameObject[] volumeImages;

    public AudioClip schoolBellRingClip;

    public AudioClip actionClip;

    public AudioClip cheeringClip;

    public AudioClip jumpClip;

    public AudioClip splashClip;

    private static SoundManager _instance;

    /// <summary>
    /// On first access, FindObjectOfType finds and caches the instance; if no SoundManager is
    /// loaded, it stays null and the next access searches again.
    /// </summary>
    public static SoundManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SoundManager>();
            }
            return _instance;
        }
    }

     void Start()
	{
        // Replaces any source set in the Inspector with this object's own AudioSource.
        common1 = GetComponent<AudioSource>();
        SetVolume();
    }

    public void PlayCheckPointSound() {}

    public AudioClip crashedClick;

    public AudioSource crashed;

    public void playCrashedSound()
    {
        crashed.PlayOneShot(crashedClick);
    }

    public void SetVolume()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so audio starts muted until the key has
        // been written.
        if (PlayerPrefs.GetInt(GameConstants.volume) == 0)
        {
            AudioListener.volume = 0;
            // volumeImages needs at least two entries: index 0 shows while muted and index 1 while
            // sound is on.
            volumeImages[0].SetActive(true);
            volumeImages[1].SetActive(false);
        }
        else
        {
            AudioListener.volume = 1;
            volumeImages[0].SetActive(false);
            volumeImages[1].SetActive(true);
        }
    }

    /// <summary>
    /// Flips the stored flag and applies it at once. The click plays after the change, so switching
    /// to mute gives no audible click.
    /// </summary>
    public void ToggleVolume()
    {
        if (PlayerPrefs.GetInt(GameConstants.volume) == 0)
        {
            PlayerPrefs.SetInt(GameConstants.volume, 1);
            AudioListener.volume = 1;
            volumeImages[0].SetActive(false);
            volumeImages[1].SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt(GameConstants.volume, 0);
            AudioListener.volume = 0;
            volumeImages[0].SetActive(true);
            volumeImages[1].SetActive(false);
        }
        playButtonSound();
    }

    public void PlayCheeringSound()
    {
        // Sets the shared source's clip and loop flag, which stay set after StopCheeringSound;
        // one-shot effects on this source do not change them.
        common1.clip = cheeringClip;
        common1.loop = true;
        common1.Play();
    }

    public void PlayStampSound()
    {
        common1.PlayOneShot(stampClip);
    }

    public void PlaySplashSound()
    {
        common1.PlayOneShot(splashClip);
    }

    public void PlayJumpSound()
    {
        common1.PlayOneShot(jumpClip);
    }

    public void StopCheeringSound()
    {
        common1.Stop();
    }

    public void PlayTextPrintSound()
    {
        common1.PlayOneShot(textPrintClip);
    }

    public void PlayItemPickUp()
    {
        common1.PlayOneShot(itemPickUpSound);
    }

    public void playButtonSound()
    {
        common1.PlayOneShot(buttonClick);
    }

    public void PlayActionButtonSound()
    {
        common1.PlayOneShot(actionClip);
    }

    public void PlaySchoolBellRing()
    {
        common1.PlayOneShot(schoolBellRingClip);
    }

    /// <summary>
    /// Activating the object is what plays the track, so playback depends on how that object's own
    /// audio is set up.
    /// </summary>
    public void PlayLevelFailedSound()
    {
        levelFailedSound.SetActive(true);
    }

    public void StopLevelFailedSound()
    {
        levelFailedSound.SetActive(false);
    }

    public void PlayLevelCompleteSound()
    {
        levelCompleteSound.SetActive(true);
    }

    public void StopLevelCompleteSound()
    {
        levelCompleteSound.SetActive(false);
    }

    public void PlayLevelCompleteCelebSound()
    {
        levelCompleteCelebSound.SetActive(true);
    }

    public void StopLevelCompleteCelebSound()
    {
        levelCompleteCelebSound.SetActive(false);
    }

    public void PlayGamePlaySound()
    {
        gameSound.SetActive(true);
    }

    public void StopGamePlaySound()
    {
        gameSound.SetActive(false);
    }

    public void PlayDeathSound() { }

}
