/*
 * Runs a dance rhythm exercise. A random dance is chosen, and its combo letters appear on screen
 * one at a time; the player must press each letter in order while it is visible.
 * CheckDanceMoveSequence colours each pressed letter green or red and charges a mistake for a
 * wrong one. CheckCompleteMoveSequence later charges every letter left unpressed, then either
 * fails the level or advances the objective. DanceMove is a separate button path that counts
 * correct picks and schedules the next dance, and all paths share wrongMoveCount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DancePracticeController : MonoBehaviour
{
    /// <summary>
    /// Index into dance, chosen at random; only indices 0 to 3 get a label in SetNewDanceMove.
    /// </summary>
    public int newDanceMoveNo;
    Animator danceAnimController;
    /// <summary>
    /// Position of the next combo letter the player must press; each accepted
    /// CheckDanceMoveSequence call moves it on by one.
    /// </summary>
    public int danceComboCounter;
    public int wrongMoveCount = 2;
    public int totalDanceMoves = 5;

    public Text mistakesCountingText;
    public Text danceNoText;
    public Button[] danceButtons;

    public GameObject moveButtons;
    public Dance[] dance;

    // Text prefab
    public GameObject letterPrefab;
    public Transform letterParent;
    /// <summary>
    /// Spawned letter objects matched by index to the current combo; null after the combo is
    /// checked, which blocks further input.
    /// </summary>
    public GameObject[] letters;
    public Colors colors;

    void Awake()
    {
        danceAnimController = GetComponent<Animator>();
    }

    // Use this for initialization
    void Start ()
    {
        SetNewDanceMove();
        moveButtons.SetActive(true);
        danceNoText.transform.parent.gameObject.SetActive(true);
        mistakesCountingText.text = wrongMoveCount.ToString();
    }

    void SetNewDanceMove()
    {
        // The int overload excludes the upper bound, so with 4 dances the result is 0 to 3.
        newDanceMoveNo = Random.Range(0, dance.Length);
        danceNoText.text = string.Empty;

        switch (newDanceMoveNo)
        {
            case 0:
                danceNoText.text = "Hip Hop 1";
                break;

            case 1:
                danceNoText.text = "Hip Hop 2";
                break;

            case 2:
                danceNoText.text = "Break";
                break;

            case 3:
                danceNoText.text = "Twist";
                break;
        }

        StartCoroutine("StartDanceMoveCombo");
    }

    IEnumerator StartDanceMoveCombo()
    {
        danceComboCounter = 0;
        // Allocated before any letter exists, so entries stay null until spawned, and input for
        // them is ignored.
        letters = new GameObject[dance[newDanceMoveNo].danceMoveCombo.Length];

        for (int i = 0; i < dance[newDanceMoveNo].danceMoveCombo.Length; i++)
        {
            dance[newDanceMoveNo].danceMoveCombo[i].pressed = false;
            GameObject newLetter = Instantiate(letterPrefab, letterParent);
            letters[i] = newLetter;

            if(newLetter.GetComponentInChildren<Text>())
            {
                newLetter.GetComponentInChildren<Text>().text = string.Empty + dance[newDanceMoveNo].danceMoveCombo[i].danceMoveLetter;
                newLetter.GetComponentInChildren<Text>().color = colors.blue;
            }

            // Each letter lives 10 seconds, and the next appears 1.4 seconds later. With 4
            // letters, they spawn at 0, 1.4, 2.8 and 4.2 s and the loop ends at 5.6 s. The check
            // then runs at 11.6 s, by which time the first letter is gone.
            Destroy(newLetter, 10);
            yield return new WaitForSeconds(1.4f);
        }

        Invoke("CheckCompleteMoveSequence", 6f);
    }

    void CheckCompleteDanceSequence()
    {
    }

    /// <summary>
    /// Every letter not pressed in time costs one mistake; the level fails once the count goes
    /// below zero, and otherwise the objective advances.
    /// </summary>
    void CheckCompleteMoveSequence()
    {
        for (int a = 0; a < dance[newDanceMoveNo].danceMoveCombo.Length; a++)
        {
            if (dance[newDanceMoveNo].danceMoveCombo[a].pressed == false)
            {
                // Pressed letters were already charged, if wrong, at the time they were pressed,
                // so only unpressed ones cost a mistake here.
                wrongMoveCount--;

                if (wrongMoveCount < 0)
                {
                    LevelFail();
                    break;
                }
            }
        }
        mistakesCountingText.text = wrongMoveCount.ToString();

        if (wrongMoveCount >= 0)
        {
            UpdateObjective();
        }
        letters = null;
    }

    /// <summary>
    /// Only the first character of the argument is compared; each call consumes one letter of the
    /// combo whether right or wrong, but only while that letter is on screen.
    /// </summary>
    public void CheckDanceMoveSequence(string letter)
    {
        // A destroyed or not-yet-spawned letter tests false, so this returns without consuming the
        // input or moving the counter.
        if (letters == null || (danceComboCounter < letters.Length && !letters[danceComboCounter]))
        {
            return;
        }
        // A counter past the end of the combo falls through both branches and only increments.
        if (danceComboCounter < dance[newDanceMoveNo].danceMoveCombo.Length && letter[0] == dance[newDanceMoveNo].danceMoveCombo[danceComboCounter].danceMoveLetter && dance[newDanceMoveNo].danceMoveCombo[danceComboCounter].pressed == false)
        {
            dance[newDanceMoveNo].danceMoveCombo[danceComboCounter].pressed = true;
            
            if(letters[danceComboCounter].GetComponentInChildren<Text>())
            {
                letters[danceComboCounter].GetComponentInChildren<Text>().color = colors.green;
            }
        }
        else if (danceComboCounter < dance[newDanceMoveNo].danceMoveCombo.Length)
        {
            dance[newDanceMoveNo].danceMoveCombo[danceComboCounter].pressed = true;
            
            if(letters[danceComboCounter].GetComponentInChildren<Text>())
            {
                letters[danceComboCounter].GetComponentInChildren<Text>().color = colors.red;
            }

            wrongMoveCount--;
            mistakesCountingText.text = wrongMoveCount.ToString();

            if (wrongMoveCount < 0)
            {
                LevelFail();
            }
        }


        danceComboCounter++;
    }

    public void DanceMove(int danceNo)
    {
        // Dance buttons stay off for 5 seconds, the same delay used before the next dance is set.
        DeActivateDanceButtons();
        Invoke("ActiveDanceButton", 5f);

        if (danceNo == newDanceMoveNo)
        {
            danceNoText.text = "GOOD!";
            danceAnimController.SetInteger("DanceNo", danceNo);
            // After totalDanceMoves correct picks, 5 by default, the objective updates 5 seconds
            // later.
            totalDanceMoves--;

            if (totalDanceMoves == 0)
            {
                Invoke("UpdateObjective", 5f);
            }
        }
        else
        {
            danceNoText.text = "WRONG!";

            // Checked before the decrement, so a wrong pick made with no mistakes left fails the
            // level 4 seconds later.
            if (wrongMoveCount == 0)
            {
                Invoke("LevelFail", 4);
            }

            wrongMoveCount--;
        }

        Invoke("SetNewDanceMove", 5);
    }

    void DeActivateDanceButtons()
    {
        for (int a = 0; a < danceButtons.Length; a++)
        {
            danceButtons[a].interactable = false;
        }
    }

    void ActiveDanceButton()
    {
        for (int a = 0; a < danceButtons.Length; a++)
        {
            danceButtons[a].interactable = true;
        }
    }

    void LevelFail()
    {
        ObjectivesManager.instance.MakeLevelFail();
    }

    void UpdateObjective()
    {
        ObjectivesManager.instance.ObjectiveUpdater();
    }
}

[System.Serializable]
public class Dance
{
    public DanceMove[] danceMoveCombo;
}

[System.Serializable]
public class DanceMove
{
    public char danceMoveLetter;
    public bool pressed;
}

[System.Serializable]
public class Colors
{
    public Color blue;
    public Color green;
    public Color red;
}
