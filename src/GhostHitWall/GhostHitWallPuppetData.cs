/*
 * Shared flags for the puppet stage, kept as one instance: canSpace gates FlashLight requests and
 * canMove gates each ChasePuppet's Update.
 */
using UnityEngine;

namespace GhostHitWall
{
    public class GhostHitWallPuppetData : MonoBehaviour
    {
        public static GhostHitWallPuppetData instance;

        public bool canSpace = true;
        
        public bool canMove;
        public bool finishGuide;

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else if(instance!= this)
            {
                Destroy(gameObject);
            }
        }
    }
}
