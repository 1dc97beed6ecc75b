/*
 * Fails the level when the player leaves a Hurdle_Race_Trigger volume, and counts the hurdle hits
 * reported through CollisionWithHurdle.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelFailedController : MonoBehaviour
{
    public Text mistakeCountingText;

    /// <summary>
    /// Starting at 3, the fourth hit takes the count to -1 and fails the level.
    /// </summary>
    int mistakesCount = 3;

	// Use this for initialization
	void Start ()
    {
		
	}

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Hurdle_Race_Trigger"))
        {
            ObjectivesManager.instance.MakeLevelFail();
        }
    }

    public void CollisionWithHurdle()
    {
        mistakesCount--;

        mistakeCountingText.text = mistakesCount.ToString();

        if (mistakesCount < 0)
        {
            ObjectivesManager.instance.MakeLevelFail();
        }
    }

    void SetMistakeText()
    {
        if(GameConstants.selectedLevel == 10)
        {
            mistakeCountingText.text = mistakesCount.ToString();
        }
    }
}
