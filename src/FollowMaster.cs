/*
 * Has a NavMesh agent chase the player's position every frame. It plays idle within 1 unit of the
 * end of its path. Otherwise it walks at 1.5 or runs at 3.5, following whether the player
 * controller is sprinting.
 */
using UnityEngine;
using UnityEngine.AI;
using Invector.CharacterController;
public class FollowMaster : MonoBehaviour
{
    public Transform PlayerC;

    public NavMeshAgent agent;
    public vThirdPersonController cn;
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        GetComponent<Animation>().Play("idle");
    }

    private void LateUpdate()
    {
        agent.SetDestination(PlayerC.position);
        if (agent.remainingDistance < 1f)
        {
            GetComponent<Animation>().Play("idle");
        }
        else
        {
            if (cn.isSprinting)
            {
                agent.speed = 3.5f;
                GetComponent<Animation>().Play("run");
            }

            if (!cn.isSprinting)
            {
                agent.speed = 1.5f;
                GetComponent<Animation>().Play("walk");
            }
        }
    }
}
