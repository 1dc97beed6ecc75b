/*
 * Animates a student: DoExercise sets the Exercise flag and picks the clip from
 * GameConstants.ptIndex, and StopExercise clears the flag, matching the messages PTInstructor
 * broadcasts.
 */
using UnityEngine;
using DG.Tweening;

public class PTStudents : MonoBehaviour
{
    public Animator anim;

    public int exerciseIdHash;
    public int exerciseHash;

    // Use this for initialization
    void Start() {
        exerciseHash = Animator.StringToHash("Exercise");
        exerciseIdHash = Animator.StringToHash("ExerciseId");
    }

    public void DoExercise()
    {
        anim.SetBool("Exercise", true);
        anim.SetInteger("ExerciseId", GameConstants.ptIndex);
    }
    
    public void StopExercise()
    {
        anim.SetBool("Exercise", false);
    }
}
