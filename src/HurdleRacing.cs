/*
 * Moves a race opponent along a spline. After 4.5 seconds it starts running at a speed drawn from
 * the range for the current difficulty. Trigger-driven actions stop the run, wait for the
 * animator's Speed to fall, then play the action animation and set a path speed by action id.
 * ExitTriggerAction restores running through StartRace. LateUpdate overrides the facing while an
 * action is on, and RaceEnded stops the runner and advances the shared finishing position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HurdleRacing : MonoBehaviour
{
    /// <summary>
    /// Indexed by runSpeedNo, so it needs an entry at each index that value can take.
    /// </summary>
    public Range[] speedrange;

    /// <summary>
    /// Path speed used by StartRace; replaced at Start by a random value unless climbingRope is
    /// set.
    /// </summary>
    public float runSpeed = 4;
    public bool climbingRope;

    public int runSpeedNo;

    Animator anim;
    SWS.splineMove move;
    bool run;
    public int actionId;
    protected bool action;
    protected bool performAction;


    protected int actionHash;
    protected int actionIdHash;
    protected int performActionHash;
    protected int speedFloat;
    public string actionButton = "Action";

    public bool isClimbingRope;
    int climbRopeNo;
    
    public float ropeClimbSpeed = 0.18f;

    // Awake
    void Awake()
    {
        move = GetComponent<SWS.splineMove>();
        anim = GetComponent<Animator>();
        // Speed starts at 0, so the runner idles until StartRace runs 4.5 seconds later.
        anim.SetFloat("Speed", 0);
        Invoke("StartRace", 4.5f);
    }

    // Properties
    /// <summary>
    /// Used to check or set the climbing rope
    /// </summary>
    public bool ClimbRope
    {
        get { return isClimbingRope; }
        set { isClimbingRope = value; }
    }

    public int ClimbRopeNo
    {
        get { return climbRopeNo; }
        set { climbRopeNo = value; }
    }

    // Use this for initialization
    void Start ()
    {
        actionHash = Animator.StringToHash("Action");
        actionIdHash = Animator.StringToHash("ActionId");
        performActionHash = Animator.StringToHash("PerformAction");
        speedFloat = Animator.StringToHash("Speed");
        action = false;
        performAction = false;
        ClimbRope = false;

        // Maps Easy, Medium and Hard to indices 0, 1 and 2; any other value keeps the inspector
        // value of runSpeedNo.
        switch (GameConstants.currentDifficulty)
        {
            case DifficultyType.Easy:
                runSpeedNo = 0;
                break;

            case DifficultyType.Medium:
                runSpeedNo = 1;
                break;

            case DifficultyType.Hard:
                runSpeedNo = 2;
                break;
        }

        if (climbingRope == false)
        {
            // The float overload can return either bound: a range of 4 to 6 gives any speed from 4
            // to 6 inclusive.
            runSpeed = Random.Range(speedrange[runSpeedNo].min, speedrange[runSpeedNo].max);        
        }
    }

	public void StartRace() 
    {
        run = true;
        anim.SetFloat("Speed", 1);
        // Uses runSpeed as set at Start, so each restart after an action returns to that same
        // speed.
        move.ChangeSpeed(runSpeed);
	}

    private void StopRace()
    {
        run = false;
        move.ChangeSpeed(0f);
    }

    public void Jump()
    {
        anim.SetBool("Grounded", false);
        anim.SetBool("Jump", true);
        Invoke("JumpEnded", .3f);
    }

    void JumpEnded()
    {
        anim.SetBool("Jump", false);
        anim.SetBool("Grounded", true);
    }

    // Enter action
    public void EnterTriggerAction(int actionId)
    {
        this.actionId = actionId;
        StartCoroutine(EnterAction());
    }

    IEnumerator EnterAction()
    {
        StopRace();
        anim.SetFloat("Speed", 0f);
        action = true;

        yield return new WaitUntil(() => anim.GetFloat(speedFloat) < 0.1);
        yield return new WaitForSeconds(0.25f);

        // Drawn from the same difficulty range as the run speed; only action 6 uses it.
        ropeClimbSpeed = Random.Range(speedrange[runSpeedNo].min, speedrange[runSpeedNo].max);

        if (actionId == 6)
        {
            move.ChangeSpeed(ropeClimbSpeed);
        }
        else if (actionId == 12)
        {
            // Action 12 moves at speed 1 for 2 seconds, then ChangeSpeed drops it to 0.35.
            move.ChangeSpeed(1);
            Invoke("ChangeSpeed", 2);
        }

        anim.SetBool(actionHash, true);
        anim.SetBool(performActionHash, true);
        anim.SetInteger(actionIdHash, actionId);
    }

    void ChangeSpeed()
    {
        move.ChangeSpeed(0.35f);
    }

    // Exit Action
    public void ExitTriggerAction()
    {
        StartCoroutine(ExitAction());
    }

    IEnumerator ExitAction()
    {
        yield return new WaitForSeconds(0);

        action = false;
        anim.SetBool(performActionHash, false);
        anim.SetBool(actionHash, false);
        anim.speed = 1;

        // After action 6 the runner moves at speed 2 for 1 second before StartRace restores the
        // run speed. After action 12 it stops and restarts at once.
        if (actionId == 6)
        {
            move.ChangeSpeed(2f);
            yield return new WaitForSeconds(1);
        }
        else if (actionId == 12)
        {
            move.ChangeSpeed(0);
        }

        StartRace();
    }

    public void RaceEnded()
    {
        move.speed = 0f;
        anim.SetFloat("Speed", 0f);

        // Each racer that ends before the level is marked complete adds one to the shared
        // position.
        if(GameConstants.levelCompleted == false)
        {
            GameConstants.position++;
        }
    }

    /// <summary>
    /// Forces a fixed facing during actions, after animation has run: half a turn about y for
    /// action 6, none for action 12.
    /// </summary>
    void LateUpdate()
    {
        if (action)
        {
            if (actionId == 6)
            {
                transform.localRotation = Quaternion.Euler(0, -180, 0);
            }
            else if (actionId == 12)
            {
                transform.localRotation = Quaternion.identity;
            }
        }
    }
}
