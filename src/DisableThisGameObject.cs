/*
 * Hides its GameObject disableTime seconds after Start when disableOnStart is set, or on the first
 * trigger entry by a Player-tagged collider; the entry flag is never reset.
 */
using UnityEngine;

public class DisableThisGameObject : MonoBehaviour
{
    public float disableTime = 4f;
    public bool disableOnStart;
    bool triggerEntered;

	// Use this for initialization
	void Start ()
    {
		if(disableOnStart)
        {
            Invoke("DisbleObject", disableTime);
        }
	}

    public void DisbleObject()
    {
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player") && !triggerEntered)
        {
            triggerEntered = true;
            gameObject.SetActive(false);
        }
    }
}
