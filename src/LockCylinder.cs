/*
 * Handles the locked TV cabinet panel: clicking plays a locked sound, and using a tool rotates the
 * baffle, fades the panel and opens the cabinet. The unlocked state is saved as the "lockCylinder"
 * flag in the user's midMsgDict, so an enable with the flag set jumps straight to the open cabinet
 * and hides this panel. Start shows the schedule only in section 200002, and the greeting card and
 * game console only in 200001, where the shredded card is hidden instead.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LockCylinder : ClickableUI
{
    public Image lockCylinder;
    public Image baffle;
    public CanvasGroup canvasGroup;
    public GameObject schedule;
    public GameObject TVCabinetOpen;
    public GameObject shredGreetingCard;
    public GameObject greetingCard;
    public GameObject gameConsole;
    public GameObject bg;

    public bool isPlayTween;

    private CommonMidMsgInfo<bool> lockCylinderMidMsgInfo;

    protected override void Start()
    {
        base.Start();
        schedule.SetActiveFast(GameController.manager.envInfo.curSection == 200002);
        greetingCard.SetActiveFast(GameController.manager.envInfo.curSection == 200001);
        shredGreetingCard.SetActiveFast(!(GameController.manager.envInfo.curSection == 200001));
        gameConsole.SetActiveFast(GameController.manager.envInfo.curSection == 200001);
    }

    private void OnEnable()
    {
        lockCylinderMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("lockCylinder");
        if (lockCylinderMidMsgInfo.key)
        {
            TVCabinetOpen.SetActiveFast(true);
            bg.SetActiveFast(false);
            gameObject.SetActiveFast(false);
        }
    }

    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);
        // isPlayTween is true and exit is blocked while the 0.5 s baffle rotation runs;
        // SetUpdate(true) lets both tweens run even while Time.timeScale is zero.
        isPlayTween = true;
        QA.interfaceUIMan.SetExitState(false);
        DOTween.To(()=> baffle.transform.rotation,x=>baffle.transform.rotation = x,new Vector3(0,0,90),0.5f).SetUpdate(true).OnComplete(() =>
        {
            DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 0, 0.8f).SetUpdate(true);;
            isPlayTween = false;
            QA.interfaceUIMan.SetExitState(true);
            TVCabinetOpen.SetActiveFast(true);
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/WoodCabinetClose01");
            gameObject.SetActiveFast(false);
            bg.SetActiveFast(false);
            // The article is marked used with the tool's article base id, looked up from the tool
            // id.
            var toolId = QA.toolMan.toolInfoDict[toolInfo.id].articleBaseId;
            GameController.manager.envInfo.HandleUsed(id,toolId,true);
            lockCylinderMidMsgInfo.key = true;
            // Writing the serialized flag into userInfo is what lets OnEnable find the cabinet
            // open later.
            GameController.manager.userInfo.midMsgDict["lockCylinder"] = lockCylinderMidMsgInfo.ToString();
            QA.taskMan.AddTaskId(300593);
            QA.msgHub.Publish(new RefreshTipUIMessage());
        });
    }

    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/TV cabinetLocked");
    }
}
