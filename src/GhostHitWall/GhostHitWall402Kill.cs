/*
 * A trigger volume that calls ChaseZDS402.instance.GhostHitWallDie when the player's object enters
 * it.
 */
using UnityEngine;

namespace  GhostHitWall
{
    public class GhostHitWall402Kill : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject == PlayerControl.instance.gameObject)
            {
                ChaseZDS402.instance.GhostHitWallDie();
            }
        }
    }
}
