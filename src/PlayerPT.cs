/*
 * Controls the player during an action driven by alternating presses of two buttons. EnterAction
 * waits for the player to stop moving before it starts the action animation, and ExitAction undoes
 * it and finally disables this component. DoExercise judges each press against the expected
 * button. Outside swimming it fills or drains progressFillImage. While swimming it keeps the
 * perform-action animation running and restarts an idle countdown that Update runs down. Update
 * also starts the swimming audio, keeps the player aligned, and reports the objective once the bar
 * is full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerPT : PlayerController
{
    int currentSuccessfulExerciseCount;

    public bool makeKinematic;
    public bool isSwimming;
    /// <summary>
    /// Seconds left before the swim animation stops for lack of a correct press; it is refilled
    /// from idleDuration.
    /// </summary>
    public float currentIdleDuration;

    public GameObject swimmingCamera;
    public AudioSource audioSource;
    public AudioClip swimmingClip;

    public GameObject[] swimParticles;
    public ParticleSystem[] swimmingParticles;
    public GameObject swimParticlePrefab;
    public GameObject swimWaterBodyParticle;

    public Outline[] swimmButtonsOutline;
    public Outline[] ptButtonsOutline;

    bool swimmingAudioClipStarted;

    public Transform targetForHangTrans;
    bool align;

    public Image progressFillImage;

    bool imageFilled;
    /// <summary>
    /// The button the next press must match; false pairs with outline 0 and true with outline 1.
    /// </summary>
    bool ptButton;
    /// <summary>
    /// Set by the first press; until then any press starts the exercise instead of being judged.
    /// </summary>
    bool ptStarted;

    public int totalSuccessfulExercise = 7;
    public float idleDuration = 3f;
    public float fillImageRate = 0.01f;
    public float emptyImageRate = 0.05f;

    /// <summary>
    /// Only stores the flag; it does not change rigidbody.isKinematic.
    /// </summary>
    public bool Kinematic
    {
        get { return makeKinematic; }
        set { makeKinematic = value; }
    }

    public bool Swimming
    {
        get { return isSwimming; }
        set { isSwimming = value; }
    }

    void Awake()
    {
        rigidbody = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
    }

    void Start()
    {
        actionHash = Animator.StringToHash("Action");
        actionIdHash = Animator.StringToHash("ActionId");
        performActionHash = Animator.StringToHash("PerformAction");
        speedFloat = Animator.StringToHash("Speed");
        doExerciseHash = Animator.StringToHash("DoExercise");
        exerciseIdHash = Animator.StringToHash("ExerciseId");

        action = false;
        performAction = false;
        diving = false;
        alignWithTarget = false;
        Kinematic = false;
        GameConstants.inAction = false;

        EnterTriggerAction();

        currentIdleDuration = idleDuration;
    }

    public void EnterTriggerAction()
    {
        // The coroutine starts only while this component is enabled, so after ExitAction disables
        // it, later triggers do nothing until it is enabled again.
        if (enabled)
        {
            StartCoroutine(EnterAction());
        }
    }

    IEnumerator EnterAction()
    {
        GameConstants.inAction = true;

        // Waits until the animator Speed parameter drops below 0.1 and then 2 more seconds, so the
        // action begins only after the player has stopped moving.
        yield return new WaitUntil(() => anim.GetFloat(speedFloat) < 0.1);
        yield return new WaitForSeconds(2f);

        action = true;
        anim.SetBool(actionHash, true);
        anim.SetInteger(actionIdHash, GameConstants.actionId);
    }

    public void ExitTriggerAction()
    {
        if (enabled)
        {
            StartCoroutine(ExitAction());
        }
    }

    IEnumerator ExitAction()
    {
        if (isSwimming)
        {
            swimWaterBodyParticle.SetActive(false);
        }

        ControlsManager.Instance.HideActionButton();
        CrossPlatformInputManager.SetButtonUp(actionButton);

        // Yields once before the animator is reset, after the action button has been hidden and
        // released.
        yield return new WaitForSeconds(0f);

        action = false;
        anim.SetBool(performActionHash, false);
        anim.SetBool(actionHash, false);
        anim.speed = 1f;
        GameConstants.inAction = false;

        // The rigidbody returns to physics 2 seconds after the animation flags are cleared, and
        // only then is the component disabled.
        yield return new WaitForSeconds(2f);

        rigidbody.isKinematic = false;
        enabled = false;
    }

    /// <summary>
    /// Each enable starts with an empty bar and an unstarted exercise, the same state
    /// ResetProgressBar sets.
    /// </summary>
    void OnEnable()
    {
        imageFilled = false;
        progressFillImage.fillAmount = 0f;
        ptButton = false;
        ptStarted = false;
    }

    public void ResetProgressBar()
    {
        imageFilled = false;
        progressFillImage.fillAmount = 0f;
        ptButton = false;
        ptStarted = false;
    }

    public void ActiveSwimParticles()
    {
        for (int i = 0; i < swimmingParticles.Length; i++)
        {
            swimmingParticles[i].gameObject.SetActive(true);
        }
    }

    public void DeActiveSwimParticles()
    {
        for (int i = 0; i < swimmingParticles.Length; i++)
        {
            swimmingParticles[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// swimParticleIndex must be a valid index into swimmingParticles.
    /// </summary>
    public void Splash(int swimParticleIndex)
    {
        swimmingParticles[swimParticleIndex].Play();
        SoundManager.instance.PlaySplashSound();
    }

    void HighlightButtons(Outline[] outlines)
    {
        // Highlights the outline of the button that is expected next.
        if (!ptButton)
        {
            outlines[0].enabled = true;
            outlines[1].enabled = false;
        }
        else
        {
            outlines[0].enabled = false;
            outlines[1].enabled = true;
        }
    }

    /// <summary>
    /// pressedButton is the button just pressed. A press is correct when it equals ptButton, and
    /// after any press ptButton flips to the other button. With fillImageRate 0.01, 100 correct
    /// taps fill an empty bar, and one wrong tap (0.05) undoes five. fillAmount is clamped to 0..1,
    /// so it never goes negative.
    /// </summary>
    public void DoExercise(bool pressedButton)
    {
        if (!Swimming)
        {
            if (!ptStarted)
            {
                // The first press of either button starts the exercise and makes the opposite
                // button the expected one; pressing true, for example, expects false next and
                // highlights outline 0.
                ptButton = !pressedButton;
                HighlightButtons(ptButtonsOutline);

                ptStarted = true;
                progressFillImage.fillAmount += fillImageRate;

                anim.SetBool(doExerciseHash, true);
                // The exercise clip comes from the shared ptIndex that PTInstructor advances.
                anim.SetInteger(exerciseIdHash, GameConstants.ptIndex);
                anim.SetBool(performActionHash, true);
                anim.speed = 1f;
            }
            else if (pressedButton == ptButton)
            {
                ptButton = !pressedButton;
                HighlightButtons(ptButtonsOutline);

                progressFillImage.fillAmount += fillImageRate;
            }
            else
            {
                // Because the press differs from ptButton, this assignment leaves ptButton
                // unchanged, so the highlight keeps pointing at the expected button.
                ptButton = !pressedButton;
                progressFillImage.fillAmount -= emptyImageRate;
            }
        }

        if (Swimming)
        {
            // Swim particles are shown on every press, correct or not; the idle countdown hides
            // them again.
            ActiveSwimParticles();

            if (!ptStarted)
            {
                ptButton = !pressedButton;
                HighlightButtons(swimmButtonsOutline);

                ptStarted = true;
                anim.SetBool(performActionHash, true);
            }
            else if (pressedButton == ptButton)
            {
                ptButton = !pressedButton;
                HighlightButtons(swimmButtonsOutline);

                anim.SetBool(performActionHash, true);
                // A correct stroke restarts the full idle countdown.
                currentIdleDuration = idleDuration;
            }
            else
            {
                anim.SetBool(performActionHash, false);
                // As in the exercise branch, this leaves the expected button unchanged.
                ptButton = !pressedButton;
            }
        }
    }

    public void ActiveSwimmingCamera()
    {
        swimmingCamera.SetActive(true);
    }

    public void StopExercise()
    {
    }

    public void EnableAligning()
    {
        align = true;
    }

    public void DisableAligning()
    {
        align = false;
    }

    void Update()
    {
        if (Swimming)
        {
            if (action && align)
            {
                // While aligning during an action, the player takes the target's x position and
                // its local rotation, and keeps its own y and z.
                transform.position = new Vector3(targetForHangTrans.position.x, transform.position.y, transform.position.z);
                transform.rotation = targetForHangTrans.localRotation;
            }

            // The looping swim clip and the water-body effect start only on the first swimming
            // frame, because nothing in this class clears the flag.
            if (!swimmingAudioClipStarted)
            {
                swimmingAudioClipStarted = true;
                audioSource.clip = swimmingClip;
                audioSource.loop = true;
                audioSource.Play();
                swimWaterBodyParticle.SetActive(true);
            }

            // The countdown runs only while the action button is not held; with idleDuration 3,
            // three seconds without it stop the stroke animation, hide the particles and refill
            // the countdown.
            if (!CrossPlatformInputManager.GetButton(actionButton) && Swimming && ptStarted)
            {
                currentIdleDuration -= Time.deltaTime;
                if (currentIdleDuration <= 0f)
                {
                    currentIdleDuration = idleDuration;
                    anim.SetBool(performActionHash, false);
                    DeActiveSwimParticles();
                }
            }
        }

        // fillAmount is clamped at 1, so repeated additions land exactly on 1, and imageFilled
        // makes the objective update fire only once until the bar is reset.
        if (!imageFilled && progressFillImage.fillAmount == 1f)
        {
            anim.SetBool(doExerciseHash, false);
            anim.speed = 1f;
            imageFilled = true;
            ObjectivesManager.instance.ObjectiveUpdater();
        }
    }
}
