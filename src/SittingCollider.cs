/*
 * When the player enters, advances the objective, stops the player's physics and disables their
 * collider. After 2.58 s it moves the player toward the sitting position until they are within 0.1
 * units.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SittingCollider : MonoBehaviour
{
    public Transform sittingPosition;
    public GameObject PositionParticles;
    private Transform curTrans;
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            ObjectivesManager.instance.ObjectiveUpdater();
            collider.GetComponent<Rigidbody>().isKinematic = true;
            // Disabling the collider keeps the trigger from firing again for this player.
            collider.enabled = false;
            curTrans = collider.transform;
            PositionParticles.SetActive(false);
            StartCoroutine(PositionSetting());
        }
    }

    IEnumerator PositionSetting()
    {
        yield return new WaitForSeconds(2.58f);
        while (Vector3.Distance(curTrans.position, sittingPosition.position) > 0.1f)
        {
            // MoveTowards with deltaTime moves the player one unit per second.
            curTrans.position = Vector3.MoveTowards(curTrans.position, sittingPosition.position, Time.deltaTime);
            yield return null;
        }
    }
}
