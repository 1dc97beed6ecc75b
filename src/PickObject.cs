/*
 * A player component that runs a trigger-driven pick-up interaction. EnterTriggerAction hides
 * movement controls, waits for the player to stop, then arms the action animation and shows the
 * action button. Pressing the button in Update plays the pick animation and schedules
 * ReleaseFromAction 1.2 seconds later. Each release counts one pick, hides the object
 * OffThisObject chose, restores controls and toggles the entries queued by ActiveObjects or
 * DeActiveObjects. When the count reaches PickableObjectsAmount it notifies the objectives manager
 * and disables itself, while GameConstants.inAction marks the interaction as running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PickObject : PlayerController
{
    public int objectsToPick = 4;
    public AudioSource audioSource;
    public AudioClip objectPickClip;
    public GameObject[] objectsToActive;
    int currentPickedObjectsCount;
    private bool ifActiveObjects;
    private bool ifDeActiveObjects;
    int[] objectsIndexes;
    bool ifDisableObject;
    GameObject objectToDisable;

    public int PickableObjectsAmount
    {
        get { return objectsToPick;}
        set { objectsToPick = value; }
    }

    void Awake ()
    {
        // Fills the inherited rigidbody and anim fields, which Update, ReleaseFromAction and both
        // coroutines read.
        rigidbody = GetComponent<Rigidbody> ();
        anim = GetComponent<Animator> ();
    }

    void Start()
    {
        // Hashes the animator parameter names once so later calls pass ints; EnterAction's wait
        // reads speedFloat.
        actionHash = Animator.StringToHash("Action");
        actionIdHash = Animator.StringToHash("ActionId");
        performActionHash = Animator.StringToHash("PerformAction");
        speedFloat = Animator.StringToHash("Speed");
        doExerciseHash = Animator.StringToHash("DoExercise");
        exerciseIdHash = Animator.StringToHash("ExerciseId");

        action = false;
        performAction = false;

        GameConstants.inAction = false;
        ifActiveObjects = false;
        ifDeActiveObjects = false;
    }

    /// <summary>
    /// Re-enabling resets the pick count to zero and clears any pending hide or toggle request, so
    /// each enable starts a fresh round of picks.
    /// </summary>
    void OnEnable()
    {
        action = false;
        performAction = false;

        GameConstants.inAction = false;
        currentPickedObjectsCount = 0;

        ifDisableObject = false;
        ifActiveObjects = false;
        ifDeActiveObjects = false;
    }

    /// <summary>
    /// Only the first press while the action is armed counts; performAction blocks further presses
    /// until ReleaseFromAction clears it.
    /// </summary>
    void Update()
    {
        if (action == true)
        {
            if (performAction == false)
            {
                if (CrossPlatformInputManager.GetButtonDown(actionButton))
                {
                    performAction = true;
                    anim.SetBool(performActionHash, true);
                    anim.speed = 1;

                    Invoke("ReleaseFromAction", 1.2f);
                }
            }
        }
    }

    /// <summary>
    /// objectsIndexes holds indices into objectsToActive; for example, {0, 2} switches on the first
    /// and third entries.
    /// </summary>
    public void MakeObjecsActive()
    {
        for (int i = 0; i < objectsIndexes.Length; i++)
        {
            objectsToActive[objectsIndexes[i]].SetActive(true);
        }

    }
    public void MakeObjecsDeActive()
    {
        for (int i = 0; i < objectsIndexes.Length; i++)
        {
            objectsToActive[objectsIndexes[i]].SetActive(false);
        }
    }

    /// <summary>
    /// Only queues the toggle, which is applied on the next ReleaseFromAction. Both calls share
    /// objectsIndexes, so the later call's indices serve both flags. The flags stay set until
    /// OnEnable, so every later pick applies them again.
    /// </summary>
    public void ActiveObjects(int[] objectIndex)
    {
        objectsIndexes = objectIndex;
        ifActiveObjects = true;
    }

    public void DeActiveObjects(int[] objectIndex)
    {
        objectsIndexes = objectIndex;
        ifDeActiveObjects = true;
    }

    /// <summary>
    /// With objectsToPick at 4, the fourth release calls ObjectiveUpdater and disables this
    /// component, but the rest of the method still runs.
    /// </summary>
    void ReleaseFromAction()
    {
        action = false;
        anim.SetBool(actionHash, false);

        performAction = false;
        anim.SetBool(performActionHash, false);

        currentPickedObjectsCount++;
        if (currentPickedObjectsCount == PickableObjectsAmount)
        {
            ObjectivesManager.instance.ObjectiveUpdater();
            this.enabled = false;
        }

        // ifDisableObject stays set until OffThisObject or OnEnable changes it, so later picks
        // replay the sound and hide the same object again.
        if (ifDisableObject)
        {
            audioSource.PlayOneShot(objectPickClip);
            objectToDisable.SetActive(false);
        }

        // Lets physics move the player again, undoing a kinematic lock such as the one Align sets.
        rigidbody.isKinematic = false;


        ControlsManager.Instance.UnHidePlayerControls();
        ControlsManager.Instance.HideActionButton();
        GameConstants.inAction = false;

        if (ifActiveObjects)
        {
            MakeObjecsActive();
        }

        if (ifDeActiveObjects)
        {
            MakeObjecsDeActive();
        }
    }

    /// <summary>
    /// Must be called before the pick completes so that ReleaseFromAction knows which object to
    /// hide.
    /// </summary>
    public void OffThisObject(ObjectData objectToDisableData)
    {
        ifDisableObject = objectToDisableData.ifDisableObject;
        objectToDisable = objectToDisableData.objectToDisable;
    }

    /// <summary>
    /// The enabled check stops a finished component from starting new interactions.
    /// </summary>
    public void EnterTriggerAction()
    {
        if (enabled)
        {
            StartCoroutine(EnterAction());
        }
    }

    /// <summary>
    /// Controls are hidden and inAction is set at once, but the action is armed only after Speed
    /// drops below 0.1 and 2 more seconds pass. GameConstants.actionId is read at that moment.
    /// </summary>
    IEnumerator EnterAction()
    {
        ControlsManager.Instance.HidePlayerControls();
        GameConstants.inAction = true;
        yield return new WaitUntil(() => anim.GetFloat(speedFloat) < 0.1f);
        yield return new WaitForSeconds(2);
        action = true;
        anim.SetBool(actionHash, true);
        anim.SetInteger(actionIdHash, GameConstants.actionId);
        ControlsManager.Instance.UnHideActionButton();
    }

    public void ExitTriggerAction()
    {
        if (enabled)
        {
            StartCoroutine(ExitAction());
        }
    }

    /// <summary>
    /// Releasing the virtual button first keeps a held press from carrying over, and the zero wait
    /// moves the reset to a later frame.
    /// </summary>
    IEnumerator ExitAction()
    {
        ControlsManager.Instance.HideActionButton();
        CrossPlatformInputManager.SetButtonUp(actionButton);
        yield return new WaitForSeconds(0);

        action = false;
        anim.SetBool(performActionHash, false);
        anim.SetBool(actionHash, false);
        anim.speed = 1;
        GameConstants.inAction = false;

        // The player stays kinematic for two more seconds after leaving, then this component turns
        // off once its pick-ups are done; one still short of them stays on for the rest.
        yield return new WaitForSeconds(2);

        rigidbody.isKinematic = false;
        if (currentPickedObjectsCount >= PickableObjectsAmount)
        {
            this.enabled = false;
        }
    }
}
