/*
 * Drives a hold-to-act player action. Holding the action button plays the animation and lets
 * physics move the body; releasing freezes the animation and holds the body kinematic.
 * EnterTriggerAction waits for the character to slow, then 2 more seconds, before setting the
 * animator Action flags from GameConstants.actionId. ExitTriggerAction clears the flags, restores
 * physics 2 seconds later and disables the component.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;

public class LadderClimbing : PlayerController {


	// Use this for initialization
	void Awake () {
		rigidbody = GetComponent<Rigidbody>();
		anim = GetComponent<Animator>();
	}
	
	void Start () {
		actionHash = Animator.StringToHash("Action");
		actionIdHash = Animator.StringToHash("ActionId");
		performActionHash = Animator.StringToHash("PerformAction");
		speedFloat = Animator.StringToHash("Speed");
		// make sure all enteries are false so that character does not start action without pressing Action Buttons
		action = false;
		performAction = false;
		diving = false;
		alignWithTarget = false;
		GameConstants.inAction = false;
    }

	// Update is called once per frame
	void Update () {
		// The diving and non-diving paths apply the same press and release steps.
		if(diving == false){
			if(action == true && performAction == false){
				if(CrossPlatformInputManager.GetButton(actionButton) == true){
					performAction = true;
					anim.SetBool(performActionHash, true);
					anim.speed = 1;
					// Pressing hands the body to physics for the duration of the hold.
					rigidbody.isKinematic = false;
				}
			}
			
			if(action == true){
				if(CrossPlatformInputManager.GetButton(actionButton) == false){
					performAction = false;
					anim.SetBool(performActionHash, false);
					anim.speed = 0;
					rigidbody.isKinematic = true;
				}
			}
		}
		else{
			if(action == true && performAction == false){
				if(CrossPlatformInputManager.GetButton(actionButton) == true){
					performAction = true;
					anim.SetBool(performActionHash,true);
					anim.speed = 1;
					rigidbody.isKinematic = false;
				}
			}
			
			if(action == true){
				if(CrossPlatformInputManager.GetButton(actionButton) == false){
					performAction = false;
					anim.SetBool(performActionHash, false);
					anim.speed = 0;
					rigidbody.isKinematic = true;
				}
			}
		}
	}

	// Enter action
	public void EnterTriggerAction()
    {
		// Starts regardless of whether the component is enabled.
		StartCoroutine(EnterAction());
	}

	IEnumerator EnterAction()
    {
        GameConstants.inAction = true;

        yield return new WaitUntil(() => anim.GetFloat(speedFloat) < 0.1);
        yield return new WaitForSeconds(2);
		action = true;
		anim.SetBool(actionHash, true);
		anim.SetInteger(actionIdHash, GameConstants.actionId);
	}
	
	// Exit Action
	public void ExitTriggerAction()
    {
		StartCoroutine(ExitAction());
	}

	IEnumerator ExitAction()
    {
        ControlsManager.Instance.HideActionButton();
		// Forcing the button up lets the next Update freeze the animation; speed is then set back
		// to 1 below.
		CrossPlatformInputManager.SetButtonUp(actionButton);
		yield return new WaitForSeconds(0);
		action = false;
		anim.SetBool(performActionHash, false);
        anim.SetBool(actionHash, false);
		anim.speed = 1;
        GameConstants.inAction = false;
        yield return new WaitForSeconds(2);
        rigidbody.isKinematic = false;
        enabled = false;
    }
}
