/*
 * Drives a hang action whose animation plays only while the action button is held. On release the
 * body becomes kinematic, but the animation keeps running at speed 1. EnterTriggerAction waits for
 * the animator's Speed to fall and sets the Action flags from GameConstants.actionId; three
 * seconds later, aligning to targetForHangTrans begins. ExitTriggerAction clears the flags,
 * restores physics two seconds later and disables the component. OnEnable resets the flags for the
 * next use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Hang : PlayerController
{
    public bool makeKinematic;
    public GameObject[] ropeCylinder;
    public float ropeScaleDecreaseRate = 0.1f;
    public bool isClimbingRope;
    public bool isCollidingStones;
    int climbRopeNo;

    public AudioSource audioSource;
    public AudioClip collidingStonesClip;
    public GameObject hangCamera;

    // Properties
    /// <summary>
    /// Used to make appropriate scene objects Kinematic or non kinematic
    /// </summary>
    public bool Kinematic
    {
        get { return makeKinematic; }
        set { makeKinematic = value; }
    }

    public bool ClimbRope
    {
        get { return isClimbingRope; }
        set { isClimbingRope = value; }
    }

    public bool CollideStones
    {
        get { return isCollidingStones; }
        set { isCollidingStones = value; }
    }

    public int ClimbRopeNo
    {
        get { return climbRopeNo; }
        set { climbRopeNo = value; }
    }

    // Awake method
    void Awake()
    {
        rigidbody = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
    }

    // Use this for initialization
    void Start()
    {
        actionHash = Animator.StringToHash("Action");
        actionIdHash = Animator.StringToHash("ActionId");
        performActionHash = Animator.StringToHash("PerformAction");
        speedFloat = Animator.StringToHash("Speed");
        doExerciseHash = Animator.StringToHash("DoExercise");
        exerciseIdHash = Animator.StringToHash("ExerciseId");
    }

    void OnEnable()
    {
        // Make sure all enteries are false so that character does not start action without pressing Action Buttons
        action = false;
        performAction = false;
        diving = false;
        alignWithTarget = false;

        ClimbRope = false;
        Kinematic = false;
        GameConstants.inAction = false;
        CollideStones = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Runs once per press, because performAction stays true until release.
        if (action == true && performAction == false)
        {
            if (CrossPlatformInputManager.GetButton(actionButton) == true)
            {
                performAction = true;
                anim.SetBool(performActionHash, true);
                anim.speed = 1;

                if (Kinematic == true)
                {
                        
                }
            }
        }

        if (action == true)
        {
            // Release leaves animation speed at 1 and only holds the body kinematic.
            if (CrossPlatformInputManager.GetButton(actionButton) == false)
            {
                performAction = false;
                anim.SetBool(performActionHash, false);
                anim.speed = 1;
                rigidbody.isKinematic = true;
            }
        }

        if (action == true && align == true)
        {
            // Only x follows the target; rotation is copied from the target's local rotation.
            transform.position = new Vector3(targetForHangTrans.position.x, transform.position.y, transform.position.z);
            transform.rotation = targetForHangTrans.localRotation;
        }
    }

    public Transform targetForHangTrans;
    bool align;
    /// <summary>
    /// Private, and started by name through Invoke in EnterAction.
    /// </summary>
    void EnableAligning()
    {
        align = true;
    }

    void DisableAligning()
    {
        align = false;
    }


    public void ActiveHangCamera()
    {
        hangCamera.SetActive(true);
    }

    // Enter action
    public void EnterTriggerAction()
    {
        // Ignored while the component is disabled, such as after ExitAction has finished.
        if (enabled == true)
        {
            StartCoroutine(EnterAction());
        }
    }

    IEnumerator EnterAction()
    {
        GameConstants.inAction = true;
        // Waits only for the Speed parameter to fall below 0.1 before selecting the action
        // animation.
        yield return new WaitUntil(() => anim.GetFloat(speedFloat) < 0.1);

        action = true;
        anim.SetBool(actionHash, true);
        anim.SetInteger(actionIdHash, GameConstants.actionId);

        // Alignment starts 3 seconds after the action begins.
        Invoke("EnableAligning", 3);
    }

    // Exit Action
    public void ExitTriggerAction()
    {
        if (enabled == true)
        {
            StartCoroutine(ExitAction());
        }
    }

    IEnumerator ExitAction()
    {
        ControlsManager.Instance.HideActionButton();
        // Forcing the button up makes the next Update, while action is still true, take the
        // release branch and set the body kinematic.
        CrossPlatformInputManager.SetButtonUp(actionButton);
        yield return new WaitForSeconds(0);

        action = false;
        anim.SetBool(performActionHash, false);
        anim.SetBool(actionHash, false);
        anim.speed = 1;
        GameConstants.inAction = false;
        // Physics returns 2 seconds after exit, then the component turns itself off.
        yield return new WaitForSeconds(2);
        rigidbody.isKinematic = false;
        enabled = false;
    }
}
