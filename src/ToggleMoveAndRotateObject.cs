/*
 * Moves an archer's view between a start point and an aiming point, narrowing the camera's field
 * of view while aiming and widening it on the way back. PointerDown toggles toward the aim point
 * and starts the aim animations, and PointerUp shoots if the archery controller allows it,
 * otherwise it toggles back. Arriving at the aim point permits shooting, and arriving back at the
 * start re-enables it. When the sub-objective count reaches its total, a score below bronze pauses
 * play with an offer, from which AddMoreShoots resumes; otherwise ShootsCompleted ends the
 * objective.
 */
using BansheeGz.BGSpline.Components;
using UnityEngine;

public class ToggleMoveAndRotateObject : MoveAndRotateObject 
{
    public ArcherController archeryController;

    private bool forwardDirection = false;
    private bool aim = false;

    public ToggleMoveAndRotateObject()
    {
        
    }

    public Camera cameraToAnimate;
    public Animator playerAnimator;
    public Animator bowAnimator;
    public AudioSource audioSource;

    public float forwardFielOfView = 3f;
    public float backwardFieldOfView = 60f;

    public bool bowStretched;

    public int totalSubObjectives = 5;
    public int currentSubObjectiveCounter;

    private bool reached = false;
    private bool startPlayerShooting = false;

    public override void OnEnable()
    {
        currentSubObjectiveCounter = 0;
    }

    public override void Update()
    {
        if (objectiveStarted && !objectiveCompleted)
		{
			if (!reached) {
				// lerpIncrementor grows every frame, so t = lerpIncrementor × deltaTime grows as
				// well and the approach speeds up until it arrives.
				lerpIncrementor += Time.deltaTime * speed;

				if (forwardDirection) {
					objectToMove.localPosition = Vector3.Lerp (objectToMove.localPosition, targetPoint.localPosition, lerpIncrementor * Time.deltaTime);
					objectToMove.localRotation = Quaternion.Slerp (objectToMove.localRotation, targetPoint.localRotation, lerpIncrementor * Time.deltaTime);
					cameraToAnimate.fieldOfView = Mathf.Lerp (cameraToAnimate.fieldOfView, forwardFielOfView, lerpIncrementor * Time.deltaTime);

					// Unity's Vector3 equality is approximate, so this fires once the lerp is
					// close enough, and lerpIncrementor is reset for the next move.
					if (objectToMove.localPosition == targetPoint.localPosition) {
						lerpIncrementor = 0f;
						archeryController.CanShootNow = true;
						reached = true;
					}
					// The bow sound plays once per forward move; bowStretched is cleared on the
					// way back.
					if (!bowStretched) {
						bowStretched = true;
						audioSource.Play ();
					}
				} else {
					objectToMove.localPosition = Vector3.Lerp (objectToMove.localPosition, startPoint.localPosition, lerpIncrementor * Time.deltaTime);
					objectToMove.localRotation = Quaternion.Slerp (objectToMove.localRotation, startPoint.localRotation, lerpIncrementor * Time.deltaTime);
					cameraToAnimate.fieldOfView = Mathf.Lerp (cameraToAnimate.fieldOfView, backwardFieldOfView, lerpIncrementor * Time.deltaTime);


					if (objectToMove.localPosition == startPoint.localPosition) {
						lerpIncrementor = 0f;
						archeryController.EnableShooting ();
						reached = true;
					}
					if (bowStretched) {
						bowStretched = false;
					}
				}


	            // This check sits inside the not-reached branch, so it runs only while the view is
	            // moving.
	            if (currentSubObjectiveCounter == totalSubObjectives)
	            {
	                // Check score and offer boosters.
	                if (archeryController.currentScore < archeryController.bronzeScore)
	                {
	                    // The time-scale guard keeps the offer from being placed again every frame
	                    // once play is paused.
	                    if (Time.timeScale == 1f)
	                    {
	                        PlaceOffer.Instance.PlaceOfferNow(4);
	                        Time.timeScale = 0f;
	                    }
	                }
	                else
	                {
	                    ShootsCompleted();
	                }
	            }
			}
        }
    }

    public void TimeScaleZero()
    {
        Time.timeScale = 0f;
    }

    public void AddMoreShoots()
    {
        // Gives three shots after the offer, so the tries text shows 3 − 0 = 3.
        currentSubObjectiveCounter = 0;
        totalSubObjectives = 3;
        archeryController.triesText.text = (totalSubObjectives - currentSubObjectiveCounter).ToString();
        Time.timeScale = 1f;
    }

    public void ShootsCompleted()
    {
        // Set the timeScale back to normal this time 
        Time.timeScale = 1f;

        //Objective Completed. Give control back to Manager.
        objectiveCompleted = true;
        archeryController.DisableShooting();
        archeryController.CalculatePlayerAchievement();
        ObjectivesManager.instance.ObjectiveUpdater();
    }

    public void ToggleDestination()
    {
		forwardDirection = !forwardDirection;
		StartGame ();	
        // reached is cleared so Update starts moving toward the new destination.
        reached = false;
    }

    public void PointerDown()
    {
        ToggleDestination();

        // The start trigger fires only once for this component, while Aim is set on every press.
        if(!startPlayerShooting)
        {
            startPlayerShooting = true;
            playerAnimator.SetTrigger("StartPlayerShooting");
            bowAnimator.SetTrigger("StartPlayerShooting");
        }

        playerAnimator.SetBool("Aim", true);
        bowAnimator.SetBool("Aim", true);
        aim = true;
    }

    public void PointerUp()
    {
        // If the aim point has not been reached yet, the view heads back to the start instead of
        // shooting.
        if(archeryController.CanShootNow)
        {
            archeryController.Shoot();
        }
        else
        {
            ToggleDestination();
        }

        playerAnimator.SetBool("Aim", false);
        bowAnimator.SetBool("Aim", false);
        aim = false;

    }
}
