/*
 * A clickable exit: unless the game has ended, it stops the chaser if one exists and sets isExport
 * before the base click handling runs.
 */
using UnityEngine;

namespace GhostHitWall
{
    public class GhostHitWallExport : ClickableObject
    {
        public override void PointerClickDetailOperation()
        {
            if(GhostHitWallManager.instance.gameEnd)return;
            
            if(ChaseZDS402.instance !=null)
                ChaseZDS402.instance.Stop();
            GhostHitWallManager.instance.isExport = true;
            
            base.PointerClickDetailOperation();
        }
    }
}
