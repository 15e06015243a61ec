/*
 * Herds an animal to its pen. While the player is within 12 units, the NavMesh agent heads for
 * EndWay, walking or running to match the player's sprint. Beyond 15 units it stops and idles.
 * Reaching the pen stops this movement, hides the pen's first child and adds one to the manager's
 * arrival count, which succeeds the level from the sixth arrival on.
 */
using UnityEngine;
using UnityEngine.AI;
using Invector.CharacterController;

public class MoveHome : MonoBehaviour
{

    private NavMeshAgent agent;

    public Transform EndWay;

    public float Dist;
    public Transform PlayerC;

    public AnimationClip Idle;
    public AnimationClip Run;
    public AnimationClip Walk;

    public bool EndTrig;

    public vThirdPersonController cc;
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        Dist = Vector3.Distance(transform.position, PlayerC.position);

        if (cc.isSprinting)
        {
            agent.speed = 6.5f;
        }

        if (!cc.isSprinting)
        {
            agent.speed = 4.5f;
        }

        // Between 12 and 15 units neither branch runs, so the animal keeps its last state instead
        // of toggling on small moves around one distance.
        if (Dist < 12 && !EndTrig)
        {

            agent.isStopped = false;
            agent.SetDestination(EndWay.position);

            if (cc.isSprinting)
            {

                GetComponent<Animation>().Play(Run.name);
            }

            if (!cc.isSprinting)
            {

                GetComponent<Animation>().Play(Walk.name);
            }

        }

        if (Dist > 15 && !EndTrig)
        {

            agent.isStopped = true;
            GetComponent<Animation>().Play(Idle.name);
        }
    }

    private void OnTriggerEnter(Collider Other)
    {
        if (Other.gameObject.name == EndWay.gameObject.name)
        {
            EndTrig = true;
            // GetChild(0) requires the pen object to have at least one child.
            Other.transform.GetChild(0).gameObject.SetActive(false);

            LevelManager.ins.CowCollides++;

            if (LevelManager.ins.CowCollides > 5)
            {
                LevelManager.ins.LevelUp(true);
                print("Function Run time");
            }

            GetComponent<Animation>().Play(Idle.name);


        }
    }
}
