/*
 * Reports a hurdle hit to the assigned failure controller when a Player-tagged collider collides
 * with this object, then switches its own component off.
 */
using UnityEngine;

public class CollisionWithPlayer : MonoBehaviour
{
    public LevelFailedController failedController;
    bool collided;

	// Use this for initialization
	void Start ()
    {
		
	}

    private void OnCollisionEnter(Collision other)
    {
        if (other.collider.CompareTag("Player"))
        {
            collided = true;
            failedController.CollisionWithHurdle();
            GetComponent<CollisionWithPlayer>().enabled = false;
        }
    }


}
