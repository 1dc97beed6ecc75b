/*
 * Sends the character along the first or second chase path, chosen at random; the array needs at
 * least two entries. On touching the Player it falls, stops, disables its capsule so it fires only
 * once, and updates objectives.
 */
using UnityEngine;

public class BullyBoyController : MonoBehaviour {

	public SWS.PathManager[] bullyBoyChasePaths;

	private Animator anim;
	private SWS.splineMove splineMove;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
		splineMove = GetComponent<SWS.splineMove>();

		splineMove.pathContainer = bullyBoyChasePaths[Random.Range(0, 2)];
		splineMove.StartMove();
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			anim.SetBool("Fall", true);
			splineMove.Stop();
			GetComponent<CapsuleCollider>().enabled = false;

			ObjectivesManager.instance.ObjectiveUpdater();
		}
	}

}
