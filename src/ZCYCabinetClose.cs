/*
 * A cabinet door that reacts to tool use: it reports the tool's article as used with this id, adds
 * task 300379, plays a sound and fades out. A plain click only plays a sound after the base click
 * handling.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ZCYCabinetClose : ClickableUI
{
    public GameObject testPaperObj;
    public GameObject ticketObj;
    public GameObject paper1Obj;
    public GameObject paper2Obj;
    public GameObject tapeObj;
    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);
        GameController.manager.envInfo.HandleUsed(id, QA.toolMan.toolInfoDict[toolInfo.id].articleBaseId);
        QA.taskMan.AddTaskId(300379);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Electrical boxopen");
        GetComponent<Image>().DOFade(0, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            // Once the fade ends, the transparent door stops blocking clicks, and then the tip is
            // shown.
            GetComponent<Image>().raycastTarget = false;
            QA.dialogUI.ShowTip("100003_dialog_61");
        });
    }

    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/tiexiangsuo");
    }
}
