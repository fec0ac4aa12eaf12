using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Schedule : ClickableUI
{
    /// <summary>
    /// Static, so every Schedule shares one click counter, reloaded from the saved "schedule" key
    /// on each enable.
    /// </summary>
    private static int index;
    private static CommonMidMsgInfo<int> scheduleMidMsgInfo;
    private void OnEnable()
    {
        scheduleMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<int>>("schedule");
        index = scheduleMidMsgInfo.key;
    }

    public override void PointerClickDetailOperation()
    {
        if (id == 800223 && GameController.manager.envInfo.curSection == 200002)
        {
            if (!QA.taskMan.HasTaskId(300155))
            {
                 QA.dialogUI.ShowDialog(500191);
                 return;
            }
        }

        // In section 200002 the counter advances and is saved only after the feedback tip closes;
        // the third such close shows an extra tip and restarts the counter at 0.
        QA.dialogUI.ShowTip(QA.articleMan.GetCurFeedback(id).textIdList, () =>
        {
            if (GameController.manager.envInfo.curSection == 200002)
            {
                index += 1;
                scheduleMidMsgInfo.key = index;
                if (index == 3)
                {
                    index = 0;
                    QA.dialogUI.ShowTip("100002_dialog_340");
                }
            }
        });
    }
}
