/*
 * Whenever the object is enabled, it types out the level objective picked by
 * GameConstants.levelObjectiveTextNo, one character every 0.01 s, with a sound per character.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelObjectiveDialogue : MonoBehaviour {

	private Text dialogueText;
	private AudioSource audioSource;
	public string[] currentObjective = new string[]
	{
		"Escape this cell and release your friend and kill guards.",
		"Get out of here and kill enemies and go to destination",
		"Kill enemies and find Dr. Richard and kill him"
	};
	

	void OnEnable()
	{
		dialogueText = GetComponent<Text> ();
		dialogueText.text = string.Empty;
		// The coroutine waits before its first character, so audioSource, assigned on the next
		// line, is set before PrintText first plays it.
		GetString (GameConstants.levelObjectiveTextNo,currentObjective);
		audioSource = GetComponent<AudioSource> ();
	}

	public void PrintStoryDialogue()
	{
		dialogueText.text = string.Empty;
	}

	public void GetString(int strIndex, string[] toShowString){
		StartCoroutine (PrintText (toShowString[strIndex],dialogueText));
	}		

	IEnumerator PrintText(string str, Text text)
	{
		for (int i = 0; i < str.Length; i++) {
			yield return new WaitForSeconds (0.01f);
			// An '&' in the text becomes a line break and plays no sound.
			if (str [i].Equals ('&')) {
				text.text += "\n";
			} else {
				text.text = text.text + str [i];
				audioSource.Play ();
			}
		}
	}

}
