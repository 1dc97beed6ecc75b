/*
 * While the player stays inside this trigger, the AudioSource plays and a coroutine adds a random
 * clip every duration seconds. Leaving the trigger stops the source and the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BathRoomSounds : MonoBehaviour
{
    public AudioSource source;
    public AudioClip[] clips;
    public float duration;
    // Start is called before the first frame update
    void Start()
    {
        // Replaces any source set in the inspector with this object's own AudioSource.
        source = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            source.Play();
            // Each entry starts a new loop; StopAllCoroutines on exit ends every running loop.
            StartCoroutine(PlayClips());
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            source.Stop();
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Waits before each clip, so with duration 5 clips play at 5, 10 and 15 seconds after entry.
    /// The integer Random.Range excludes its upper bound, so any clip can be picked.
    /// </summary>
    IEnumerator PlayClips(){
        while (true){
            yield return new WaitForSeconds(duration);
            source.PlayOneShot(clips[Random.Range(0, clips.Length)]);
        }
    }
}
