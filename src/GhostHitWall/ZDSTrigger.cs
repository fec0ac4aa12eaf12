/*
 * A trigger zone that respawns the chaser at its own birthPlace when the player enters it.
 */
using UnityEngine;

namespace GhostHitWall
{
    public class ZDSTrigger : MonoBehaviour
    {
        public static ZDSTrigger instance;

        public GameObject birthPlace;
        public float birthWaitTime;
    

        private void OnTriggerEnter(Collider other)
        {
            // The triggerObj check stops the same zone from firing twice in a row; the manager
            // clears it on a door jump.
            if (other.gameObject == PlayerControl.instance.gameObject&&GhostHitWallManager.instance.triggerObj!=this)
            {
                GhostHitWallManager.instance.triggerObj = this;
                // After birthWaitTime the chaser and its particle move to birthPlace; one second
                // later both are activated, but only if no door change is under way.
                Util.DelayExecuteWithSecond(birthWaitTime, ()=>
                {
                    GameObject ZDS = ChaseZDS402.instance.gameObject;
                    GameObject particle = ChaseZDS402.instance.particle.gameObject ;
                    ZDS.transform.position = birthPlace.transform.position;
                    particle.transform.position = ZDS.transform.position;
                    Util.DelayExecuteWithSecond(1, () =>
                    {
                        if (GhostHitWallManager.instance.isDoor)
                        {
                            particle.SetActiveFast(true);
                            particle.GetComponent<ParticleSystem>().Play();
                            ZDS.SetActiveFast(true);
                        }
                    });
                });
            }
        }
    }
}
