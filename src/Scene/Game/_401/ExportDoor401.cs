/*
 * Once the chase has ended the door ignores clicks. Otherwise it sets isExport, so touching the
 * chaser no longer ends the game, then performs the normal click.
 */
namespace Scene.Game._401
{
    public class ExportDoor401 : ClickableObject
    {
        public override void PointerClickDetailOperation()
        {
            if (ChaseZDS401.instance.gameEnd == true)
            {
                return;
            }

            ChaseZDS401.instance.isExport = true;
            base.PointerClickDetailOperation();
        }
    }
}
