/*
 * Plays a cleaning animation when a tool is used on this element: a duster fades in and sweeps
 * back and forth while the dirt images fade out, and then a blood image appears. Progress is
 * stored as isUsedDuster on the shared "firstDoole" record. OnEnable reads that flag to show the
 * cleaned state directly. At the end, two task ids are added and scene objects are toggled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using Cysharp.Threading.Tasks;

public class BlotClickUI : ClickableUI {

    public Image dusterImage;
    public Image bloodImage;
    public Transform dusterTarget;

    public List<Image> dirtImageList;
    public Image answerImage;
    public Sprite ppSprite;

    private Vector3 originPos;

    private FirstDoodleMidMsgInfo firstDoodleMidMsgInfo;
    private KeystrokeLayer layer;
    protected override void Start()
    {
        base.Start();
        // The duster's starting world position is saved so the sweep can return the duster to it.
        originPos = dusterImage.transform.position;

    }

    private void OnEnable()
    {
        layer = KeystrokeManager.FindBaseUILayer(transform);
        // This waits until the shared record exists before reading the flag from it.
        Util.DelayExecute(() => {
            firstDoodleMidMsgInfo = (FirstDoodleMidMsgInfo)GameController.manager.midMsgInfoDict["firstDoole"];

            
                if (firstDoodleMidMsgInfo.isUsedDuster)
                {
                    for (int i = 0; i < dirtImageList.Count; i++)
                    {
                        dirtImageList[i].gameObject.SetActiveFast(false);
                        bloodImage.gameObject.SetActiveFast(true);
                        bloodImage.DOFade(1, 0f);
                    }
                }
            

        }, () => {
            return (GameController.manager.midMsgInfoDict["firstDoole"] != null);
        });

    }

    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);

            PlayCleanAnim();

            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/Mobjuasd",false,1,0);
        
    }

    /// <summary>
    /// The method is async void, so the caller does not wait for it. Each await on a tween resumes
    /// only after that tween completes.
    /// </summary>
    private async void PlayCleanAnim()
    {
        answerImage.sprite = ppSprite;

        // The task id, exit state, tips and flag are all set before the first await, so they take
        // effect at once.
        QA.taskMan.AddTaskId(300569);

        QA.interfaceUIMan.SetExitState(false,layer);
        GameController.manager.operatingTipsUI.SetShowState(false);

        firstDoodleMidMsgInfo.isUsedDuster = true;

        await dusterImage.DOFade(1, 0.8f);

        // The dirt fade starts 0.5 s after the duster is visible and lasts 2.8 s, so it overlaps
        // the 3.2 s of sweeping that follows.
        Util.DelayExecuteWithSecond(0.5f, () => {

            for (int i = 0; i < dirtImageList.Count; i++)
            {
                dirtImageList[i].DOFade(0, 2.8f);
            }

        });

        // These are two round trips of 0.8 s per leg between dusterTarget and originPos.
        await dusterImage.transform.DOMove(dusterTarget.position, 0.8f);
        await dusterImage.transform.DOMove(originPos, 0.8f);
        await dusterImage.transform.DOMove(dusterTarget.position, 0.8f);
        await dusterImage.transform.DOMove(originPos, 0.8f);

        await UniTask.Delay(System.TimeSpan.FromSeconds(0.8f));

        await dusterImage.DOFade(0, 0.8f);

        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/Child laughter",false,1,0);

        bloodImage.gameObject.SetActiveFast(true);
        await bloodImage.DOFade(1, 0.8f);

        // This point is reached about 6.4 s after the start: 0.8 s fade-in, 3.2 s of moves, 0.8 s
        // delay, 0.8 s fade-out and 0.8 s for the blood fade.
        GameController.manager.operatingTipsUI.SetShowState(true);
        QA.interfaceUIMan.SetExitState(true,layer);

        QA.taskMan.AddTaskId(300507);
        GameObject.Find("Cloths").SetActiveFast(false);

        // This activates every child of "FloorCloths".
        for (int i = 0; i < GameObject.Find("FloorCloths").transform.childCount; i++)
        {
            GameObject.Find("FloorCloths").transform.GetChild(i).gameObject.SetActiveFast(true);
        }
    }
}
