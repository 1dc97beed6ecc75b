/*
 * Test throwing rig. Pressing space or the Action button throws a copy of Projectile with a
 * physics force aimed by targetPoint's sideways offset, shows a hit marker for 2 s and blocks
 * further throws for 2 s. SimulateProjectile instead moves a transform along a computed parabola
 * and hands it to gravity when the flight ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class ThrowSimulation : MonoBehaviour {

	public Transform Target;
	public Transform Projectile;

    private Transform myTransform;

    public Transform targetPoint;
    public GameObject hitPointObject;

    public string buttonName = "Action";

    public float firingAngle = 45f;
    public float gravity = 9.8f;
    public float force = 10f;
    public float forceAlongXAxis = 10f;
    public float angleMultipleFactor = 5.79808f;

    private bool dunked = false;

    private float dunkInterval = 2f;
	void Awake () {
        myTransform = transform;
    }

	void Start () {
        

    }
    // Update is called once per frame
    void Update () {
        if (Input.GetKey("space") || CrossPlatformInputManager.GetButtonDown(buttonName))
        {
            if (!dunked)
            {
                dunked = true;
                Dunk();
            }
        }

        // dunked stays true until dunkInterval, counted in scaled time, runs out; only then can
        // another throw start.
        if (dunked)
        {
            if (dunkInterval <= 0)
            {
                dunkInterval = 2f;
                dunked = false;
            }
            else
                dunkInterval -= Time.deltaTime;
        }

    }
    void Dunk()
    {
        GameObject projectile = Instantiate(Projectile.gameObject, myTransform.position, myTransform.rotation);

        float cosFiringAngle = Mathf.Cos(firingAngle * Mathf.Deg2Rad);
        float sinFiringAngle = Mathf.Sin(firingAngle * Mathf.Deg2Rad);

        hitPointObject.transform.localPosition = targetPoint.localPosition;
        targetPoint.gameObject.SetActive(false);
        hitPointObject.SetActive(true);
        // Invoke looks up the method by this exact string, so renaming the method breaks it
        // without a compile error.
        Invoke("DiableHitPointObject", 2f);

        // Sideways force is the target's local x times angleMultipleFactor; the up and backward
        // parts come from the firing angle.
        forceAlongXAxis = targetPoint.localPosition.x * angleMultipleFactor;
        projectile.GetComponentInChildren<Rigidbody>().AddForce(forceAlongXAxis, sinFiringAngle * force, -(cosFiringAngle * force));
    }
    void DiableHitPointObject()
    {
        targetPoint.gameObject.SetActive(true);
        hitPointObject.SetActive(false);
    }


    IEnumerator SimulateProjectile()
    {
        // Wait for the projectile to be created correctly
        yield return new WaitForSeconds(1.5f);

        // Get the initial conditions
        // Calculate distance to target
        Projectile.position = myTransform.position + new Vector3(0, 0.0f, 0);
        // From the range formula d = v² sin(2θ) / g, the value d·g / sin(2θ) computed next is v²,
        // which is why square roots follow. Example: d = 10, θ = 45° and g = 9.8 give 98, a speed
        // of about 9.9, Vx and Vy of about 7.0 each, and a flight of about 1.43 s.
        float target_Distance = Vector3.Distance(Projectile.position, Target.position);

        // Projectile velocity for the angle of the shot.
        float projectile_Velocity = target_Distance / (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / gravity);

        // Extract the X and Y components of the velocity
        float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
        float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);

        // Calculate the flight duration.
        float flightDuration = target_Distance / Vx;

        // Rotate the projectile towards the target
        Projectile.rotation = Quaternion.LookRotation(Target.position - Projectile.position);

        float elapse_time = 0;

        while (elapse_time < flightDuration)
        {
            // Translate moves in local space, so after LookRotation z points at the target, and
            // height changes by Vy − g·t each frame.
            Projectile.Translate(0, (Vy - (gravity * elapse_time)) * Time.deltaTime, (Vx * Time.deltaTime));

            elapse_time += Time.deltaTime;

            yield return null;

        }
        // Once the computed flight time has passed, physics gravity takes over from the scripted
        // motion.
        Projectile.GetComponent<Rigidbody>().useGravity = true;
    }

}
