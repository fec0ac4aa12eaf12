/*
 * Replaces the player with a Spine figure found under ZCYBei, faded in while the player is hidden.
 * In the right task state a click plays an item exchange: tool 1200090 is removed and item 1200088
 * flies to the backpack. Otherwise the base click runs. A stop-speak callback, subscribed in
 * OnEnable and removed in OnDisable, brings the player back at the figure's position after two
 * dialog lines.
 */
using UnityEngine;

public class ShopAssistantClickObj : ClickableObject
{
    private GameObject zcyBei;

    private void OnEnable()
    {
        QA.dialogUI.stopSpeakCallback += StopSpeak;

        // The figure is looked up only in section 200015, and only once an object named ZCYBei
        // exists; its first child is the figure used below.
        if (GameController.manager.envInfo.curSection == 200015)
        {
            Util.DelayExecuteByMono(this, () =>
            {
                zcyBei = GameObject.Find("ZCYBei").transform.GetChild(0).gameObject;
            }, () =>
            {
                return GameObject.Find("ZCYBei") != null;
            });
        }
    }

    public override void PointerClickDetailOperation()
    {
        PlayerControl.instance.Hide();
        Util.FadeInSkeleton(zcyBei, "idle", 0, () =>
        {
            // The exchange runs only when task 300463 is present and 300464 is not. Adding 300464
            // at the end sends later clicks to the base handling.
            if (QA.taskMan.HasTaskId(300463) && !QA.taskMan.HasTaskId(300464))
            {
                QA.dialogUI.ShowDialog(500713, () =>
                {
                    DataUtil.RemoveTool(1200090);

                    // Movement stays locked until the item reaches the backpack and that callback
                    // clears the flag.
                    GameController.manager.disablePlayerMove = true;

                    PlayerControl.instance.Show(zcyBei.transform.position);

                    Util.FadeOutSkeleton(zcyBei);

                    Util.MoveToBackpack(PlayerControl.instance.transform, 1200088, true, () =>
                    {
                        QA.taskMan.AddTaskId(300464);
                        GameController.manager.disablePlayerMove = false;
                    });
                });
            }
            else
            {
                base.PointerClickDetailOperation();
            }
        });
    }

    private void StopSpeak(DialogContentInfo info)
    {
        if (info.id == 602583 || info.id == 602989)
        {
            PlayerControl.instance.Show(zcyBei.transform.position);
            Util.FadeOutSkeleton(zcyBei);
        }
    }

    private void OnDisable()
    {
        QA.dialogUI.stopSpeakCallback -= StopSpeak;
    }
}
