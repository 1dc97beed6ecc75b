/*
 * A trigger zone for level steps: on the Player's first entry it can enable a follow-up object and
 * align the player. It can also fire enter, exit or automatic actions through SendMessage. Then it
 * either lets the player disable it or switches itself off, advances the objective counter and
 * logs an analytics design event.
 */
using UnityEngine;

public class OffObject : MonoBehaviour {

	public Transform targetTrans;

	public bool alignPlayer = true;

	public bool useEnterAction;

	public bool useExitAction;

	public int actionId;

	public bool updateObjective = true;

	public bool ifPlaySound = true;

	public bool updateObjectiveInstantly;

	public bool activeObjectToOther;

	public int[] objectsToActive;

	public bool deActiveObjectByOther;

	public bool ifActiveFollowingObject;

	public GameObject objectToActive;

	public bool ifPerformAutoAction;

	/// <summary>
	/// Keeps OffThisObject and OffThisObject1 from counting more than once while the object stays
	/// enabled; OnEnable clears it.
	/// </summary>
	private bool updated;

	/// <summary>
	/// Set on the Player's first entry and never cleared, so re-enabling the object does not arm
	/// the trigger again.
	/// </summary>
	private bool triggered;

    /// <summary>
    /// Differs from OffThisObject1 only in setting updated after the pickup sound rather than
    /// before it.
    /// </summary>
    public void OffThisObject()
	{
		if (!updated) {
			if(ifPlaySound)
			SoundManager.instance.PlayItemPickUp ();
			updated = true;
			if (updateObjective)
				ObjectivesManager.instance.UpdateObjectiveCounter();
			gameObject.SetActive (false);
		}
	}

	public void OffThisObject1()
	{
		if (!updated) {
			updated = true;
			if(ifPlaySound)
			SoundManager.instance.PlayItemPickUp ();
			if (updateObjective)
				ObjectivesManager.instance.UpdateObjectiveCounter();
			gameObject.SetActive (false);
		}
	}

	void OnEnable()
	{
		updated = false;
	}

	/// <summary>
	/// Has no updated guard, so each call advances the objective counter when updateObjective is
	/// set.
	/// </summary>
	public void DisableThisObject()
	{
		if (updateObjective)
			ObjectivesManager.instance.UpdateObjectiveCounter();
		gameObject.SetActive (false);
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("Player") && !triggered) {
			triggered = true;
			if(ifActiveFollowingObject && objectToActive){
				objectToActive.SetActive(true);
			}
			if(alignPlayer)
			{
				// Aligns the player to targetTrans if one is assigned, otherwise to this trigger's
				// own transform.
				if(targetTrans)
				other.transform.SendMessage ("AlignPlayerWithTargetTransform",targetTrans,SendMessageOptions.DontRequireReceiver);
				else
					other.transform.SendMessage ("AlignPlayerWithTargetTransform",transform,SendMessageOptions.DontRequireReceiver);
			}
			if(useExitAction)
				other.transform.SendMessage ("ExitTriggerAction",SendMessageOptions.DontRequireReceiver);
			// Written before the enter messages are sent, so actionId is already current when they
			// arrive.
			GameConstants.actionId = actionId;
			if(useEnterAction)
				other.transform.SendMessage ("EnterTriggerAction",SendMessageOptions.DontRequireReceiver);
			if(ifPerformAutoAction)
				other.transform.SendMessage ("EnterTriggerActionAuto",SendMessageOptions.DontRequireReceiver);
			if(activeObjectToOther){
				other.transform.SendMessage("ActiveObjects",objectsToActive, SendMessageOptions.DontRequireReceiver);
			}
			// With this flag, the player gets an ObjectData naming this object and turns it off
			// itself; otherwise the object disables itself now.
			if (deActiveObjectByOther) {
				ObjectData objectData = new ObjectData ();
				objectData.ifDisableObject = deActiveObjectByOther;
				objectData.objectToDisable = gameObject;
				other.transform.SendMessage ("OffThisObject",objectData, SendMessageOptions.DontRequireReceiver);
			} else {
				OffThisObject1 ();
			}
			// When updateObjective is also set, this is a second counter step on top of the one in
			// OffThisObject1.
			if (updateObjectiveInstantly)
				ObjectivesManager.instance.UpdateObjectiveCounter();
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Progression_Normal:Level_" + GameConstants.selectedLevel + " : Difficulty : " + GameConstants.currentDifficulty + " : Player_Reached_Destination", GameConstants.selectedLevel);

		}
	}
}

/// <summary>
/// Payload of the OffThisObject message: whether to disable, and which object.
/// </summary>
public class ObjectData
{
	public bool ifDisableObject;
	public GameObject objectToDisable;
}
