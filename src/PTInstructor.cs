/*
 * Runs a group exercise: each GivePtInstructions call plays the instructor audio and advances the
 * shared GameConstants.ptIndex. The first call also activates the direct children, and every call
 * then broadcasts DoExercise down the hierarchy, while GiveStopPtInstructions broadcasts
 * StopExercise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class PTInstructor : MonoBehaviour
{
    public AudioSource audioSource;
    bool studentsActivated;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start()
    {
        // Starting at -1 makes the first instruction use exercise index 0.
        GameConstants.ptIndex = -1;
    }
    public void GivePtInstructions()
    {
        audioSource.Play();
        GameConstants.ptIndex++;

        if (!studentsActivated)
        {
            studentsActivated = true;
            // Children are activated before the broadcast because BroadcastMessage only reaches
            // active objects.
            ActivateStudents();
        }

        transform.BroadcastMessage("DoExercise", SendMessageOptions.DontRequireReceiver);
    }

    void ActivateStudents()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }
    }

    public void GiveStopPtInstructions()
    {
        transform.BroadcastMessage("StopExercise", SendMessageOptions.DontRequireReceiver);
    }
}
