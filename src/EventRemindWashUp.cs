/*
 * Turns the player back at this trigger. In a qualifying section, while the feedback task for
 * article 800105 is absent, it shows a dialog and then moves the player 3 units along −x, kept off
 * a 2.5-unit circle around the mom character. Otherwise it disables itself.
 */
using UnityEngine;

public class EventRemindWashUp : MonoBehaviour
{
    public int dialogId;

    /// <summary>
    /// Returns true in section 200001 only once task 10105 exists, and always in sections 200002
    /// and 200004. Any other section returns false.
    /// </summary>
    private bool HasFinishedTask()
    {
        if(GameController.manager.envInfo.curSection==200001&&QA.taskMan.HasTaskId(10105))
        {
            return true;
        }else if(GameController.manager.envInfo.curSection==200002)
        {
            return true;
        }else if(GameController.manager.envInfo.curSection==200004)
        {
            return true;
        }else{
            return false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(HasFinishedTask()&&!QA.taskMan.HasTaskId(QA.articleMan.GetCurFeedback(800105).taskId))
        {
            // This Vector2 holds (x, z), so its y component is world z.
            Vector2 playerPosition = new Vector2(PlayerControl.instance.transform.position.x-3,PlayerControl.instance.transform.position.z);
            Vector3 backPosition = new Vector3(playerPosition.x,PlayerControl.instance.transform.position.y,playerPosition.y);
            if(MomController.instance!=null)
            {
                Vector2 momPosition = new Vector2(MomController.instance.transform.position.x,MomController.instance.transform.position.z);
                // If the back spot lies within 2.5 of mom, x moves to the circle's −x edge at the
                // same z: momX − √(6.25 − dz²). For dz = 1.5 that gives √4 = 2, so x = momX − 2.
                if(Vector2.Distance(playerPosition,momPosition)<=2.5f)
                {
                    playerPosition.x = momPosition.x-Mathf.Sqrt(6.25f-Mathf.Pow(playerPosition.y-momPosition.y,2));
                }
                backPosition = new Vector3(playerPosition.x,PlayerControl.instance.transform.position.y,playerPosition.y);
            }
            QA.dialogUI.ShowDialog(dialogId,()=>{
                // The move starts 0.1 s after the dialog closes.
                Util.DelayExecuteWithSecond(0.1f,()=>{
                    PlayerControl.instance.MoveToPos(backPosition);
                });
            });
        }else{
            this.gameObject.SetActiveFast(false);
        }

    }
}
