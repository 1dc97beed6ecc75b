using UnityEngine;

public class RotateCamEffect : MonoBehaviour
{
    public Transform target;         //The transform that we want to orbit around
    public float speed;
    

    void FixedUpdate()
    {
        if (target == null)
            return;

        transform.LookAt(target);

        // Looks at the target, then moves along the local x axis at speed units per second, so the
        // camera circles the target.
        transform.Translate(speed * Time.deltaTime, 0, 0);
    }
}
