/*
 * Toggles the interior object each time the player enters this trigger.
 */
using UnityEngine;

public class Interior : MonoBehaviour
{
    public GameObject interior;
    private void OnTriggerEnter(Collider collider)
    {
        if(collider.CompareTag("Player")){
            SetActiveState();
        }
    }

    public void SetActiveState(){
        // Flips the current state, so two entries bring back the original state.
        interior.SetActive(!interior.activeSelf);
    }
}
