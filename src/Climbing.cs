/*
 * Drives a player action that runs only while the action button is held. Pressing plays the
 * animation and turns physics and sound on. Releasing freezes the animation and makes the body
 * kinematic. Callers start the action with EnterTriggerAction, which waits for the character to
 * slow to a stop and then sets the animator's Action flags, and end it with ExitTriggerAction,
 * which clears the flags and finally disables the component. OnEnable resets the shared flags, so
 * re-enabling returns to idle; while a rope is being climbed, holding the button shrinks the
 * chosen rope each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Climbing : PlayerController
{
    /// <summary>
    /// Subtracted from the rope's y scale once per held frame, so shrink speed follows frame rate:
    /// at 0.1, a rope of y scale 2 reaches zero after 20 held frames.
    /// </summary>
    public float ropeScaleDecreaseRate = 0.1f;
    public bool makeKinematic;
    public GameObject[] ropeCylinder;
    public bool isClimbingRope;
    public bool isCollidingStones;
    /// <summary>
    /// Index into ropeCylinder of the rope that Update shrinks; it must be in range whenever
    /// ClimbRope is true.
    /// </summary>
    int climbRopeNo;

    public AudioSource audioSource;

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
	void Start ()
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
	void Update ()
    {
        // Runs only on the first held frame, because performAction stays true until the button is
        // released.
        if (action == true && performAction == false)
        {
            if (CrossPlatformInputManager.GetButton(actionButton) == true)
            {
                performAction = true;
                anim.SetBool(performActionHash, true);
                anim.speed = 1;

                // When Kinematic is set, the body becomes non-kinematic as the action starts, so
                // physics can move it.
                if (Kinematic == true)
                {
                    rigidbody.isKinematic = false;        
                }

                if(audioSource)
                {
                    audioSource.enabled = true;
                }
            }
        }

        if (action == true)
        {
            if (CrossPlatformInputManager.GetButton(actionButton) == true)
            {
                if(ClimbRope == true)
                {
                    // Only y changes; x and z are written back unchanged.
                    ropeCylinder[climbRopeNo].transform.localScale = new Vector3(ropeCylinder[climbRopeNo].transform.localScale.x, ropeCylinder[climbRopeNo].transform.localScale.y - ropeScaleDecreaseRate, ropeCylinder[climbRopeNo].transform.localScale.z);
                }

                // While held against stones, the sound is paused every frame, even though the
                // press step above enabled the source.
                if(CollideStones == true && audioSource)
                {
                    audioSource.Pause();                             
                }
            }
        }

        if (action == true)
        {
            if (CrossPlatformInputManager.GetButton(actionButton) == false)
            {
                // Releasing freezes the animation mid-pose at speed 0 and holds the body kinematic
                // until the button is pressed again.
                performAction = false;
                anim.SetBool(performActionHash, false);
                anim.speed = 0;
                rigidbody.isKinematic = true;

                if (audioSource)
                {
                    audioSource.enabled = false;
                }
            }
        }

        if (action == true && align == true)
        {
            // Only x follows the target; y and z keep the character's own position, and the
            // rotation takes the target's local rotation as-is.
            transform.position = new Vector3(targetForHangTrans.position.x, transform.position.y, transform.position.z);
            transform.rotation = targetForHangTrans.localRotation;
        }
    }

    public Transform targetForHangTrans;
    bool align;
    public void EnableAligning()
    {
        align = true;
    }

    public void DisableAligning()
    {
        align = false;
    }

    // Enter action
    public void EnterTriggerAction()
    {
        // Does nothing while the component is disabled, so a trigger cannot start an action after
        // ExitAction has turned it off.
        if (enabled == true)
        {
            StartCoroutine(EnterAction());
        }
    }

    IEnumerator EnterAction()
    {
        GameConstants.inAction = true;
        // Waits for the animator's Speed parameter to drop below 0.1, then 2 more seconds, before
        // GameConstants.actionId selects the action animation.
        yield return new WaitUntil(() => anim.GetFloat(speedFloat) < 0.1);
        yield return new WaitForSeconds(2);

        action = true;
        anim.SetBool(actionHash, true);
        anim.SetInteger(actionIdHash, GameConstants.actionId);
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
        // Forcing the button up makes the next Update take the release branch while action is
        // still true, which sets animation speed to 0; the lines below then restore speed 1.
        CrossPlatformInputManager.SetButtonUp(actionButton);
        // Yields one frame so Update sees the released button before action is cleared.
        yield return new WaitForSeconds(0);

        action = false;
        anim.SetBool(performActionHash, false);
        anim.SetBool(actionHash, false);
        anim.speed = 1;
        GameConstants.inAction = false;
        // Physics stays kinematic for 2 seconds after exit, then the component disables itself, so
        // a new action needs it re-enabled.
        yield return new WaitForSeconds(2);
        rigidbody.isKinematic = false;
        enabled = false;
    }
}
