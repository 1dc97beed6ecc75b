/*
 * At start, picks one of three sitting animator bools at random for this student.
 */
using UnityEngine;

public class ClassStudent : MonoBehaviour
{
    private Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        // The integer range 0 to 3 yields 0, 1 or 2 with equal chance, so the default case is
        // never taken.
        switch (Random.Range(0, 3))
        {
            case 0:
                anim.SetBool("SittingPose",true);
                break;
            case 1:
                anim.SetBool("SittingTalking",true);
                break;
            case 2:
                anim.SetBool("Sitting",true);
                break;
            default:
                break;
        }
    }
}
