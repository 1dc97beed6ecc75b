/*
 * Base for player interaction components, holding the animator, the rigidbody, the action flags
 * and the parameter hashes that subclasses fill in. Its coroutines start an automatic action once
 * the player stops and snap the player onto a target transform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public string actionButton = "Action";
    public GameObject healSpray;
    protected Rigidbody rigidbody;
    protected Animator anim;
    public MoveBehaviour moveBehaviour;
    public bool action;
    public bool performAction;
    protected int actionHash;
    protected int actionIdHash;
    protected int performActionHash;
    protected int doExerciseHash;
    protected int exerciseIdHash;
    protected int speedFloat;
    protected bool diving;
    protected bool alignWithTarget;

    void Awake ()
    {
        rigidbody = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
    }
    void Start ()
    {
    }

    public void ActiveHealSpray()
    {
        healSpray.SetActive(true);
    }

    public void EnterTriggerActionAuto()
    {
        if (enabled)
        {
            StartCoroutine(EnterActionAuto());
        }
    }

    /// <summary>
    /// Sets Action and PerformAction together, so the action plays without a button press.
    /// speedFloat is hashed only in a subclass's Start, so this wait depends on that having run.
    /// </summary>
    IEnumerator EnterActionAuto()
    {
        GameConstants.inAction = true;
        yield return new WaitUntil(() => anim.GetFloat(speedFloat) < 0.1f);
        yield return new WaitForSeconds(2);
        action = true;
        anim.SetBool("Action", true);
        anim.SetBool("PerformAction", true);
        anim.SetInteger("ActionId", GameConstants.actionId);
    }

    public void AlignPlayerWithTargetTransform(Transform targetTrans)
    {
        StartCoroutine(Align(targetTrans));
    }

    /// <summary>
    /// Waits 1.2 seconds, snaps position and rotation, then makes the rigidbody kinematic so
    /// physics leaves the player in place until a release turns it back off.
    /// </summary>
    IEnumerator Align(Transform targetTrans)
    {
        yield return new WaitForSeconds(1.2f);
        transform.SetPositionAndRotation(targetTrans.position, targetTrans.rotation);
        rigidbody.isKinematic = true;
    }
}
