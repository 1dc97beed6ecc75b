/*
 * When enabled, sets the animator's "Index" and then sets a bool after animDelay seconds.
 */
using UnityEngine;

public class SittingKids : MonoBehaviour
{
    public int AnimationIndex;
    public float animDelay=1;
    private void OnEnable()
    {
        GetComponent<Animator>().SetInteger("Index", AnimationIndex);
        // Runs on every enable, so re-enabling the object plays the delay again.
        Invoke("SetState",animDelay);
    }

    void SetState(){
        GetComponent<Animator>().SetBool("New Bool",true);
    }

}
