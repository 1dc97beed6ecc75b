using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages all controls on gameplay screen
/// </summary>
public class ControlsManager : MonoBehaviour
{
    private static ControlsManager _instance;
    // gamplay elements

    public GameObject pauseButton;
    public GameObject playerContols;
    public GameObject objectiveDialogue;
    public GameObject currentObjectiveDialogue;
    public GameObject mapButton;
    public GameObject map;
    public GameObject actionButton;
    public GameObject actionButtonFile;
    public GameObject[] floorMap;
    public GameObject volumeOnOffButtons;
    public GameObject progressBar;
    public GameObject ptControls;
    public GameObject swimmingControls;
    public GameObject treasureMap;
    public GameObject mistakesCountingText;
    public GameObject countingText;
    public GameObject cameraInstructionPanel;
    public GameObject basketballDunkControlsPanel;

    public GameObject[] tutorialPanels;
    public GameObject[] controlsPanels;

    private bool mapSelected;
    private UnityEngine.UI.Text zombieCountText;
    private UnityEngine.UI.Text bulletsCountText;
    private UnityEngine.UI.Text waveText;
    // Use this for initialization
    void Awake()
    {

        // The first instance survives scene loads. A duplicate in a later scene destroys itself
        // along with its own panel references, so the first scene's references are the ones used.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);            
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }

    }
    public static ControlsManager Instance
    {
        get
        {
            // Lazy fallback for callers that run before Awake.
            if (_instance == null)
                _instance = FindObjectOfType<ControlsManager>();
            return _instance;
        }
    }
    /// <summary>
    /// Appears tutorial panel, usually telling objectives of current level
    /// </summary>
    /// <param name="tutorialIndex"></param>
    public void UnHideTutorialPanel(int tutorialIndex)
    {
        // The index must be within tutorialPanels, or this throws.
        tutorialPanels[tutorialIndex].SetActive(true);
    }
    /// <summary>
    /// Hides tutorial panel, usually telling objectives of current level
    /// </summary>
    /// <param name="tutorialIndex"></param>
    public void HideTutorialPanel(int tutorialIndex)
    {
        // Closing a tutorial advances the objectives, so ObjectivesManager.instance must exist in
        // the scene, and every close counts once.
        tutorialPanels[tutorialIndex].SetActive(false);
        ObjectivesManager.instance.ObjectiveUpdater();
    }
    /// <summary>
    /// Appears Controls panel, usually telling controls of current level
    /// </summary>
    /// <param name="controlsIndex"></param>
    public void UnHideControlPanel(int controlsIndex)
    {
        controlsPanels[controlsIndex].SetActive(true);
    }
    /// <summary>
    /// Hides Controls panel, usually telling controls of current level    
    /// </summary>
    /// <param name="controlsIndex"></param>
    public void HideControlPanel(int controlsIndex)
    {
        controlsPanels[controlsIndex].SetActive(false);
      
    }  
    /// <summary>
    /// Shows Instructins regarding updown option of camera movement.   
    /// </summary>
    public void UnHideCameraInstructionPanel()
    {
        // Toggles with a null check skip silently when the field is unassigned. The basketball,
        // counting, volume, action, objective, pause and player controls toggles have no check and
        // throw instead.
        if (cameraInstructionPanel)
        {
            cameraInstructionPanel.SetActive(true);
        }
    }
    /// <summary>
    /// Hides Instructins regarding updown option of camera movement.   
    /// </summary>
    public void HideCameraInstructionPanel()
    {
        if (cameraInstructionPanel)
        {
            cameraInstructionPanel.SetActive(false);
            // Saves the InstrctionsShowed key as 1 only when the panel exists. The spelling must
            // match wherever the key is read.
            PlayerPrefs.SetInt("InstrctionsShowed",1);
        }      
     
    }
    /// <summary>
    /// Appears Instructions regarding how to shoot in basketball
    /// </summary>
    public void UnHideBasketBallControlsPanel()
    {
       basketballDunkControlsPanel.SetActive(true);
    }
    /// <summary>
    /// hides Instructions regarding how to shoot in basketball
    /// </summary>
    public void HideBasketBallControlsPanel()
    {
        basketballDunkControlsPanel.SetActive(false);
    }
    /// <summary>
    /// Shows the treasure map
    /// </summary>
    public void UnHideTreasureMap()
    {
        if (treasureMap)
        {
            treasureMap.SetActive(true);
        }
    }
    /// <summary>
    /// Hides the treasure map
    /// </summary>
    public void HideTreasureMap()
    {
        if (treasureMap)
        {
            treasureMap.SetActive(false);
        }
    }
    /// <summary>
    /// Appears Swimming Style Controls for entire screen
    /// </summary>
    public void UnHideSwimmingControls()
    {
        if (swimmingControls)
        {
            swimmingControls.SetActive(true);
        }
    }
    /// <summary>
    /// Hides Swimming Style Controls for entire screen
    /// </summary>
    public void HideSwimmingControls()
    {
        if (swimmingControls)
        {
            swimmingControls.SetActive(false);
        }
    }
    /// <summary>
    /// Activates Counting UI Element
    /// </summary>
    public void UnHideCountingText()
    {
       
            countingText.SetActive(true);        
    }
    /// <summary>
    /// Deactivates Counting UI Element
    /// </summary>
    public void HideCountingText()
    {
        countingText.SetActive(false);
    }
    /// <summary>
    /// Appears PT Controls
    /// </summary>
    public void UnHidePTControls()
    {
        if (ptControls)
        {
            ptControls.SetActive(true);
        }
    }
    /// <summary>
    /// Hides PT Controls
    /// </summary>
    public void HidePTControls()
    {
        if (ptControls)
        {
            ptControls.SetActive(false);
        }
    }
    /// <summary>
    /// Appears Movetracker for e.g. How many mistake. How many right ones etc. 
    /// </summary>
    public void UnHideMistakesCountingText()
    {
        if (mistakesCountingText)
        {
            mistakesCountingText.SetActive(true);
        }
    }
    /// <summary>
    /// Hides Movetracker for e.g. How many mistake. How many right ones etc.
    /// </summary>
    public void HideMistakesCountingText()
    {
        if (mistakesCountingText)
        {
            mistakesCountingText.SetActive(false);
        }
    }
    /// <summary>
    /// Activates Progress Bar Controls Details
    /// </summary>
    public void UnHideProgressBar()
    {
        if (progressBar)
        {
            progressBar.SetActive(true);
        }
    }
    /// <summary>
    /// Deactivates Progress Bar Controls Details
    /// </summary>
    public void HideProgressBar()
    {
        if (progressBar)
        {
            progressBar.SetActive(false);
        }
    }
    /// <summary>
    /// Appears all Volume Setting Buttons OnOff etc
    /// </summary>
    public void UnHideVolumeButtons()
    {
        volumeOnOffButtons.SetActive(true);
    }
    /// <summary>
    /// Hides all Volume Setting Buttons OnOff etc
    /// </summary>
    public void HideVolumeButtons()
    {
        volumeOnOffButtons.SetActive(false);
    }
    /// <summary>
    /// Activate Opne File Button in objecte interaction
    /// </summary>
    public void UnHideActionFileButton()
    {
        if (actionButtonFile)
        {
            actionButtonFile.SetActive(true);
        }
    }   

   

    /// <summary>
    /// Hide Opne File Button in objecte interaction
    /// </summary>
    public void HideActionFileButton()
    {
        if (actionButtonFile)
        {
            actionButtonFile.SetActive(false);
        }
    }
    /// <summary>
    /// Activate all types of action buttons unless ActionButtonFile
    /// </summary>
    public void UnHideActionButton()
    {
        actionButton.SetActive(true);
    }
    /// <summary>
    /// Hide all types of action buttons unless ActionButtonFile
    /// </summary>
    public void HideActionButton()
    {
        actionButton.SetActive(false);
    }
   /// <summary>
   /// Allow to reveal map button
   /// </summary>
    public void UnHideMapButton()
    {
        if (mapButton)
        {
            mapButton.SetActive(true);
        }
    }
    /// <summary>
    /// Hides map button
    /// </summary>
    public void HideMapButton()
    {
        if (mapButton)
        {
            mapButton.SetActive(false);
        }
    }
    /// <summary>
    /// Shows map panel
    /// </summary>
    public void UnHideMap()
    {   if(GameConstants.selectedLevel==1 && !mapSelected)
        {
            // On level 1 only, the first map open for this manager's lifetime counts as an
            // objective step. Later opens do not count.
            mapSelected =true;        
            ObjectivesManager.instance.UpdateObjectiveCounter();          
        }
        if (map)
        {
            map.SetActive(true);
        }
    }
    /// <summary>
    /// Hide map panel
    /// </summary>
    public void HideMap()
    {
        if (map)
        {
            map.SetActive(false);
        }
    }
    /// <summary>
    /// Allow to toggle map between two floors
    /// </summary>
    public void ToggleMap()
    {
        // Any floorNo other than 0 is treated as floor 1 and switches to floor 0. floorMap needs
        // at least two entries.
        if (GameConstants.floorNo == 0)
        {
            GameConstants.floorNo = 1;
            floorMap[0].SetActive(false);
            floorMap[1].SetActive(true);
        }
        else
        {
            GameConstants.floorNo = 0;
            floorMap[0].SetActive(true);
            floorMap[1].SetActive(false);
        }
    }
    /// <summary>
    /// appears objective dialog box
    /// </summary>
    public void UnHideObjectiveDialogue()
    {
        objectiveDialogue.SetActive(true);
        // Opening the objective dialog also queues interstitial slot 2, which ShowAdd lists as
        // Level Pass.
        StartCoroutine(showAddOnObjective());

    }
    public IEnumerator showAddOnObjective()
    {
        // A realtime wait ignores Time.timeScale, so the ad still follows after half a second when
        // the game is paused.
        yield return new WaitForSecondsRealtime(0.5f);
        AdsManager.Instance.ShowAdd(2);
    }

    /// <summary>
    /// Hides objective dialog box
    /// </summary>
    public void HideObjectiveDialogue()
    {
        objectiveDialogue.SetActive(false);
    }
    /// <summary>
    /// appears current objective dialog box
    /// </summary>
    public void UnHideCurrentObjective()
    {
        currentObjectiveDialogue.SetActive(true);
    }
    /// <summary>
    /// Hides current objective dialog box
    /// </summary>
    public void HideCurrentObjective()
    {
        currentObjectiveDialogue.SetActive(false);

    }
    /// <summary>
    /// appears Pause Button
    /// </summary>
    public void UnHidePause()
    {
        pauseButton.SetActive(true);
    }
    /// <summary>
    /// Hdiess Pause Button
    /// </summary>
    public void HidePause()
    {
        pauseButton.SetActive(false);
    }
    /// <summary>
    /// hides Player Controls for touch movement and look
    /// </summary>
    public void HidePlayerControls()
    {
        playerContols.SetActive(false);
    }
    /// <summary>
    /// shows Player Controls for touch movement and look
    /// </summary>
    public void UnHidePlayerControls()
    {
        playerContols.SetActive(true);
    }
}
