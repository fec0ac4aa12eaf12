/*
 * When the player enters this trigger, the ChaseZDS401 agent stops and loops its idle animation;
 * its destination updates no longer move it.
 */
using UnityEngine;
using Spine.Unity;
namespace Scene.Game._401
{
    public class ZDSEvent401 : MonoBehaviour
    {
        public void OnTriggerEnter(Collider other)
        {
            if (PlayerControl.instance.gameObject == other.gameObject)
            {
                ChaseZDS401.instance.navMeshAgent.isStopped = true;
                ChaseZDS401.instance.skeletonAnimation.SetAnimation("kbp-idle", true);
            }
        }

    }
}
