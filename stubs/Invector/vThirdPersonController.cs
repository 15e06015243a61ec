// Stand-in for the Invector third-person controller: the host moves the player and sets
// isSprinting; the game's scripts read it.
using UnityEngine;

namespace Invector.CharacterController
{
    public class vThirdPersonController : MonoBehaviour
    {
        public bool isSprinting;
    }
}
