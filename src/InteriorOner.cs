/*
 * Keeps the interior active while the player is inside this trigger and deactivates it on exit.
 */
using UnityEngine;

public class InteriorOner : MonoBehaviour
{
    public GameObject Interior;

    /// <summary>
    /// Runs on every physics step while the player overlaps, so the interior is set active again.
    /// </summary>
    private void OnTriggerStay(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            Interior.SetActive(true);
            
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            Interior.SetActive(false);
        }
    }
}
