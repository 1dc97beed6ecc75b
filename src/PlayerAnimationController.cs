/*
 * On each enable, or when SetAnimationState is called, sets the animator's Index to
 * AnimationIndex, then sets the "New Bool" flag animDelay seconds later.
 */
using UnityEngine;

public class PlayerAnimationController : MonoBehaviour
{
    public int AnimationIndex;
    public float animDelay=1;

    private void OnEnable()
    {
        GetComponent<Animator>().SetInteger("Index", AnimationIndex);
        Invoke("SetState", animDelay);
    }

    void SetState()
    {
        GetComponent<Animator>().SetBool("New Bool", true);
    }

    public void SetAnimationState()
    {
        GetComponent<Animator>().SetInteger("Index", AnimationIndex);
        Invoke("SetState", animDelay);
    }

}
