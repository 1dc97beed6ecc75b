/*
 * Drives a NavMeshAgent kid that follows the target. Start sets "InGame" and begins UpdateRoutine.
 * That routine re-targets once per second while the kid has arrived. When the target is more than
 * 0.5 units away, it runs Run, which speeds the agent toward maxSpeed until it arrives and then
 * stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class FootballerKids : MonoBehaviour
{
    public Transform target;
    public float maxSpeed;
    public bool GameStarted;
    private NavMeshAgent myNav;
    private Animator anim;

    // Start is called before the first frame update
    void Start()
    {
        myNav = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        StartPlayingGame();
    }
    IEnumerator UpdateRoutine()
    { 
            while(true){
            // A remaining distance below the stopping distance counts as arrived, so the
            // destination is only refreshed once a second.
            while(myNav.remainingDistance < myNav.stoppingDistance){
                myNav.SetDestination(target.position);
                yield return new WaitForSeconds(1f);
            }
                yield return new WaitUntil(()=>Vector3.Distance(transform.position, target.position) > 0.5f);
               // Waits for Run to finish before the loop starts again.
               yield return StartCoroutine(Run());
            }
    }

    IEnumerator Run()
    {
       
        while (myNav.remainingDistance > myNav.stoppingDistance)
        {
                myNav.SetDestination(target.position);
                anim.SetBool("Run", true);
                // Each frame moves the speed a deltaTime fraction of the gap to maxSpeed; at 60
                // fps that is about 1/60 of the gap, a smooth approach.
                myNav.speed = Mathf.Lerp(myNav.speed,maxSpeed,Time.deltaTime);
            yield return null;
        }
        anim.SetBool("Run", false);
        // A speed of zero keeps the agent still until the next Run.
        myNav.speed = 0;
    }

    public void StartPlayingGame(){
        anim.SetBool("InGame",true);
        myNav.SetDestination(target.position);
        StartCoroutine(UpdateRoutine());
    }
}
