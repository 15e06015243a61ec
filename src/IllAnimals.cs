/*
 * Half a second after start, sends the animal's NavMesh agent to the wayc point and plays the walk
 * clip; nothing else runs after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class IllAnimals : MonoBehaviour
{
    private NavMeshAgent agent;

    public Transform wayc;

    public AnimationClip Walk;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        StartCoroutine("Wait_SetDestination");
    }

    IEnumerator Wait_SetDestination()
    {
        yield return new WaitForSeconds(.5f);
        agent.SetDestination(wayc.position);
        GetComponent<Animation>().Play(Walk.name);
    }

    void Update()
    {

    }
}
