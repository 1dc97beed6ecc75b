/*
 * Each time the object is enabled, it replays a scale tween and shows the objective picked by
 * GameConstants.objectiveTextNo. It can also type out a given string one character at a time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CurrentObjectiveDialogue : MonoBehaviour {

	public TweenScale scaleTweener;

	private Text dialogueText;

    /// <summary>
    /// GameConstants.objectiveTextNo indexes this array in OnEnable and must fall within the
    /// default 17 entries.
    /// </summary>
    public string[] currentObjective = new string[]
    {

     "Kill zombies and survive",
    "Go to destination point",
   "Go to point and kill Dr. Richard",
   "Rescue your friend and kill guards",
   "Hit the door to break it",
   "Chase the Car and Kill enemies",
   "Save the apartment from Enemies",
   "Catch Victor's Car",
   "Drive to Destination and Meet John",
   "Kill Enemies and Release Jack",
   "Go to destination",
   "Plant Bomb on Cars",
   "Get out of blast range",
   "Kill Enemies and Plant Bombs",
   "Go to Interrogation Place",
   "Go to Destination and Kill Enemies",
   "Plant Bombs"



    };

    

	void OnEnable()
	{
		// Rewinding before playing makes the pop-in start from its first frame on every enable,
		// not from where it last stopped.
		scaleTweener.ResetToBeginning ();
		scaleTweener.PlayForward ();

		dialogueText = GetComponent<Text> ();
		dialogueText.text = string.Empty;
		dialogueText.text = currentObjective [GameConstants.objectiveTextNo];

	}

	public void PrintStoryDialogue()
	{
		// Only clears the text and starts nothing.
		dialogueText.text = string.Empty;
	}

	/// <summary>
	/// Appends to whatever dialogueText already holds, so call PrintStoryDialogue first to clear
	/// it. dialogueText is only assigned in OnEnable.
	/// </summary>
	public void GetString(int strIndex, string[] toShowString){
		StartCoroutine (PrintText (toShowString[strIndex],dialogueText));
	}		

	IEnumerator PrintText(string str, Text text)
	{
		// Each character waits 0.05 s before it is appended, so a 20-character string takes about
		// one second to appear.
		for (int i = 0; i < str.Length; i++) {
			yield return new WaitForSeconds (0.05f);
			text.text = text.text + str [i];
		}
	}


}
