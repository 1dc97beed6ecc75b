/*
 * Runs a typing exercise: the player copies the current sentence into an input field one character
 * at a time. A mirror text shows the correct characters plus at most one red marker for the latest
 * wrong one. LetterTyped checks each change against currentText, and StringEntered advances once
 * the whole sentence matches. StartString then shifts the previous, current and next lines along
 * assignmentTexts. Each wrong character costs a mistake, and the objective advances when the
 * sentences run out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ComputerLabAssignment : MonoBehaviour
{
    public int mistakesCount = 5;
    /// <summary>
    /// Starts at 1 so index 0 fills the previous line. With 5 texts, indices 1, 2 and 3 become
    /// current, and the third completion calls UpdateObjective.
    /// </summary>
    int sentenceCounter = 1;
    /// <summary>
    /// Number of correct characters typed in the current sentence, which is also the index of the
    /// next required character.
    /// </summary>
    int stringCharCounter;
    /// <summary>
    /// Input length seen on the previous call, used to tell a typed character from a deletion.
    /// </summary>
    int stringLength;
    public string[] assignmentTexts;
    public AssignmentText assignmentText;

    public Text frontEndText;
    public InputField inputField;

    public Text mistakeCountingText;
    bool valueChaged;
    bool mistaked;
    bool enterPressed;

    // Use this for initialization
    void Start ()
    {
        StartString();
        mistakeCountingText.text = mistakesCount.ToString();
    }

    public void StartString()
    {
        stringCharCounter = 0;

        if (sentenceCounter < assignmentTexts.Length - 1)
        {

            UpdateString(assignmentText.previousText, assignmentTexts[sentenceCounter - 1]);
            UpdateString(assignmentText.currentText, assignmentTexts[sentenceCounter]);
            UpdateString(assignmentText.nextText, assignmentTexts[sentenceCounter + 1]);

            sentenceCounter++;
        }
        else
        {
            UpdateObjective();
        }
    }

    void UpdateObjective()
    {
        ObjectivesManager.instance.ObjectiveUpdater();
    }

    public void UpdateString(Text assigntext, string str)
    {
        assigntext.text = string.Empty;
        assigntext.text = str;
    }

    public void StringEntered()
    {
        if (stringCharCounter == assignmentText.currentText.text.Length)
        {
            stringCharCounter = 0;
            frontEndText.text = string.Empty;
            // If LetterTyped handles the field's value changes, clearing the field below calls it
            // once more; this flag makes that call only reset state.
            enterPressed = true;
            inputField.text = string.Empty;
            StartString();
        }
        else
        {
        }
    }

    public void LetterTyped()
    {
        if (enterPressed)
        {
            enterPressed = false;
            mistaked = false;
            valueChaged = false;
            stringLength = 0;
            return;
        }

        if (stringLength <= inputField.text.Length) // letter typed forward
        {
            if (!valueChaged)
            {
                char typedChar = inputField.text[inputField.text.Length - 1];

                char requiredChar = assignmentText.currentText.text[stringCharCounter];

                if (typedChar == requiredChar)
                {
                    if (mistaked)
                    {
                        // 20 is the length of a red marker: 11 characters of <color=red>, the
                        // typed character, and 8 of </color>. A correct character replaces the
                        // marker.
                        frontEndText.text = frontEndText.text.Remove(frontEndText.text.Length - 20, 20);
                    }

                    mistaked = false;

                    frontEndText.text = frontEndText.text + typedChar;
                    stringCharCounter++;
                    
                    if (stringCharCounter == assignmentText.currentText.text.Length)
                    {
                        StringEntered();
                    }
                }
                else
                {
                    // Checked before the decrement, so with a starting count of 5 the sixth
                    // mistake calls LevelFailed and the display shows -1.
                    if (mistakesCount == 0)
                    {
                        LevelFailed();
                    }

                    // Removing the wrong character changes the field again; this flag makes that
                    // following call skip the check and only clear the flag.
                    valueChaged = true;

                    inputField.text = inputField.text.Remove(inputField.text.Length - 1);
                    mistakesCount--;
                    mistakeCountingText.text = mistakesCount.ToString();

                    if (!mistaked)
                    {
                        frontEndText.text = frontEndText.text + "<color=red>" + typedChar + "</color>";
                        mistaked = true;
                    }
                    else
                    {
                        // Consecutive wrong characters replace the previous red marker instead of
                        // adding another.
                        frontEndText.text = frontEndText.text.Remove(frontEndText.text.Length - 20, 20);
                        frontEndText.text = frontEndText.text + "<color=red>" + typedChar + "</color>";
                    }
                }
            }
            else
            {
                valueChaged = false;
            }
        }
        else
        {
            // The wrong character never stays in the input field, so backspace always takes the
            // last correct character and its progress, and with it the red marker if one is shown.
            if (mistaked)
            {
                frontEndText.text = frontEndText.text.Remove(frontEndText.text.Length - 20, 20);
                mistaked = false;
            }
            stringCharCounter--;
            frontEndText.text = frontEndText.text.Remove(frontEndText.text.Length - 1);
        }

        stringLength = inputField.text.Length;
    }

    void LevelFailed()
    {
        ObjectivesManager.instance.MakeLevelFail();
    }

    // Update is called once per frame
    void Update ()
    {
		// An empty input with a mirror text of exactly 20 characters means only a red marker is
		// left, so backspace clears it.
		if(Input.GetKey(KeyCode.Backspace) && inputField.text.Length == 0 && frontEndText.text.Length == 20)
        {
            frontEndText.text = string.Empty;
            mistaked = false;
        }
    }
}

[System.Serializable]
public class AssignmentText
{
    public Text previousText;
    public Text currentText;
    public Text nextText;
}
