/*
 * Drives a sheep or goat that idles and then runs to an eating spot (waypoint 0), where it fills
 * the shared crop bar. If the player comes within 10 units, it runs to its home point (waypoint
 * 1). At home it idles while the player stays close and goes back to eat once the player is more
 * than 10 units away. If the crop bar fills, the level fails and the animal is deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;


public class Sheep_GoatCOntroller : MonoBehaviour
{
    public AnimationClip Idle;
    public AnimationClip Run;
    public AnimationClip Eat;

    public NavMeshAgent agent;

    public Transform[] WayPointsC;

    public Transform PlayerC;
    public float Dist;

    public bool GoHome;
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        transform.GetComponent<Animation>().CrossFade(Idle.name);
        StartCoroutine("Wait_Move");
    }

    IEnumerator Wait_Move()
    {
        // Stays idle for 5 s, then runs to the eating spot unless the player has sent it away.
        yield return new WaitForSeconds(5);
        if (!GoHome)
        {
            agent.SetDestination(WayPointsC[0].position);
            GetComponent<Animation>().CrossFade(Run.name);
        }
    }

    void Update()
    {
        Dist = Vector3.Distance(transform.position, PlayerC.position);

        if (Dist < 10 && !GoHome)
        {
            GoHome = true;
            agent.SetDestination(WayPointsC[1].position);
            transform.GetComponent<Animation>().CrossFade(Run.name);
        }
    }

    private void OnTriggerStay(Collider Other)
    {
        if (Other.gameObject.name == WayPointsC[0].name && !GoHome)
        {
            GoHome = false;
            transform.GetComponent<Animation>().CrossFade(Eat.name);
            if (!LevelManager.ins.Completed)
            {
                // Runs once per physics step of contact, and each eating animal adds its own
                // share: one animal needs 5000 steps to fill an empty bar, about 100 s at the
                // default 50 Hz fixed step.
                LevelSetting.ins.CropBar.fillAmount += 0.0002f;
            }
            // Image keeps fillAmount within 0 to 1, so repeated increments stop at exactly 1 and
            // this equality can match.
            if (LevelSetting.ins.CropBar.fillAmount == 1)
            {

                LevelManager.ins.LevelFail(true);
                gameObject.SetActive(false);
            }
            if (Dist < 10)
            {
                GoHome = false;
            }

        }

        if (Other.gameObject.name == WayPointsC[1].name)
        {
            // Leaving home needs the player more than 10 units away; the agent is restarted
            // because the close-player branch below stops it.
            if (Dist > 10 && GoHome)
            {
                transform.GetComponent<Animation>().CrossFade(Run.name);
                agent.SetDestination(WayPointsC[0].position);
                agent.isStopped = false;
                GoHome = false;
            }

            if (Dist < 10 && GoHome)
            {
                transform.GetComponent<Animation>().CrossFade(Idle.name);
                agent.isStopped = true;
                print("Idle   " + gameObject.name);
            }
        }
    }
}
