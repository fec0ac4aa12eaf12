/*
 * A cabinet panel that opens its door through a staged lubricant animation when a tool is used on
 * it, then records tasks and shows a tip. The open state lives in the "zjjCabinet" record, so
 * re-enabling the panel restores an opened door. Exiting the layer is turned off during the
 * animation, and again when task 300612 finishes. It is turned back on at the end of the sequence
 * or on disable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TinyMessenger;
using UnityEngine.EventSystems;
using Cysharp.Threading.Tasks;

public class ZJJCabinet : ClickableUI
{
    public List<Image> lubeImageList = new List<Image>();
    public List<Sprite> cabinetDoorSpriteList = new List<Sprite>();
    public List<Sprite> cabinetSpriteList = new List<Sprite>();
    public Image cabinetDoorImage;
    public Image cabinetImage;
    public Image oilerImage;
    public Transform oilerTarget;
    public Transform oilerTarget2;
    private TinyMessageSubscriptionToken token;
    private CommonMidMsgInfo<bool> zjjCabinetInfo;
    private KeystrokeLayer layer;
    protected override void Start()
    {
        base.Start();
        token = QA.msgHub.Subscribe<FinishTaskMessage>(m =>
        {
            if (m.id == 300612)
            {
                QA.interfaceUIMan.SetExitState(false, layer);
            }
        });
    }

    void OnEnable()
    {
        // OnEnable runs before Start, so the layer is already set by the time any exit-state call
        // uses it.
        layer = KeystrokeManager.FindBaseUILayer(transform);
        zjjCabinetInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("zjjCabinet");
        // Section 200011 uses index 0 of both sprite lists and every other section uses index 1,
        // so each list needs two entries.
        if (GameController.manager.envInfo.curSection == 200011)
        {
            cabinetDoorImage.sprite = cabinetDoorSpriteList[0];
            cabinetImage.sprite = cabinetSpriteList[0];
        }
        else
        {
            cabinetDoorImage.sprite = cabinetDoorSpriteList[1];
            cabinetImage.sprite = cabinetSpriteList[1];
        }
        if (zjjCabinetInfo.key)
        {
            // A zero-duration fade hides the door at once, and clearing raycastTarget lets clicks
            // reach the cabinet behind it.
            cabinetDoorImage.DOFade(0, 0);
            cabinetDoorImage.raycastTarget = false;
        }
    }
    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);
        QA.taskMan.AddTaskId(300645);
        PlayOpenDoorAnimation(toolInfo.id);
    }

    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/tiexiangsuo");
    }

    async void PlayOpenDoorAnimation(int toolId)
    {
        // The panel is marked open before any animation runs, so an enable partway through finds
        // the door already open.
        zjjCabinetInfo.key = true;
        QA.interfaceUIMan.SetExitState(false, layer);
        GameController.manager.operatingTipsUI.SetShowState(false);
        GameController.manager.envInfo.HandleUsed(id, QA.toolMan.toolInfoDict[toolId].articleBaseId);
        // Each await waits for its tween to finish. The oiler fades in, then the three lube images
        // grow to full scale one after another, with the oiler moving to oilerTarget and then to
        // oilerTarget2 between them.
        await oilerImage.DOFade(1, 1);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/lubricant");
        // This fixed indexing requires lubeImageList to hold at least three images.
        await DOTween.To(()=> lubeImageList[0].transform.localScale, x=> lubeImageList[0].transform.localScale = x, new Vector3(1,1,1), 1.15f).SetEase(Ease.Linear);
        await oilerImage.transform.DOMove(oilerTarget.position, 1).SetEase(Ease.Linear);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/lubricant");
        await DOTween.To(()=> lubeImageList[1].transform.localScale, x=> lubeImageList[1].transform.localScale = x, new Vector3(1,1,1), 1.15f).SetEase(Ease.Linear);
        await oilerImage.transform.DOMove(oilerTarget2.position, 1).SetEase(Ease.Linear);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/lubricant");
        await DOTween.To(()=> lubeImageList[2].transform.localScale, x=> lubeImageList[2].transform.localScale = x, new Vector3(1,1,1), 1.15f).SetEase(Ease.Linear);
        oilerImage.DOFade(0, 1).SetEase(Ease.Linear).SetDelay(0.5f);
        for (int i = 0; i < lubeImageList.Count; i++)
        {
            // index is a per-iteration copy, so each OnComplete closure checks its own position
            // rather than the loop's final value.
            int index = i;
            lubeImageList[index].DOFade(0, 1).SetEase(Ease.Linear).SetDelay(0.5f).OnComplete(async ()=>
            {
                // Only the last image's completion runs the door fade and the follow-up, so these
                // happen once.
                if (index == lubeImageList.Count - 1)
                {
                    SoundManager.instance.AsyncPlayEffect("Music/2 ChapterTwo/Section 2/SFXRustyGateMovement");
                    await cabinetDoorImage.DOFade(0, 1).SetEase(Ease.Linear);
                    QA.taskMan.AddTaskId(300524);
                    QA.msgHub.Publish(new RefreshTipUIMessage());
                    cabinetDoorImage.raycastTarget = false;
                    QA.interfaceUIMan.SetExitState(true, this.layer);
                    GameController.manager.operatingTipsUI.SetShowState(true);
                    QA.dialogUI.ShowTip("100003_common_81");
                }
            });
        }
    }

    /// <summary>
    /// Disabling the panel turns exit back on, so leaving partway through the animation does not
    /// leave exit blocked.
    /// </summary>
    void OnDisable()
    {
        QA.interfaceUIMan.SetExitState(true, layer);
    }

    void OnDestroy()
    {
        QA.msgHub.Unsubscribe(token);
    }
}
