/*
 * Drives a projector page where the player picks a slide slot and a time entry, then clicks to
 * project it. On enable it reads the starting slot from the "projector" mid message and builds a
 * list of localized time texts for each slot from the current section and finished tasks. It then
 * marks which slides are installed, using a room object's used list. SetIndex and SetTimeIndex
 * change the selection from outside. A click plays one of three async outcomes: each publishes
 * ProjectorPassMessage, and a valid installed slot also rolls the time mask, flashes the light and
 * publishes ProjectorChangeSceneMessage.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cysharp.Threading.Tasks;
using System;
using System.Linq;

public class ProjectorConfirm : ClickableUI
{
    public ProjectorTime projectorTime;
    public GameObject[] sceneSlideArr;
    public GameObject[] slidesArr;
    public GameObject lightON;
    public GameObject buttonON;
    public GameObject timeMask;
    public CanvasGroup sceneTime;
    public Text tipsText;
    public Image turntable;
    /// <summary>
    /// Remaining mask passes in TimeRoll; a start of 15 gives 16 passes (15 down to 0).
    /// InitObjectState sets it back to 15.
    /// </summary>
    private int rollIndex = 15;
    /// <summary>
    /// Remaining light cycles in LightTwinkle; a start of 3 gives three off/on cycles.
    /// </summary>
    private int lightTwinkleIndex = 3;
    [HideInInspector]
    private int curIndex = 0;
    private int curTimeIndex;
    /// <summary>
    /// Whether each of the five slots has a slide inserted, indexed like timeList and sceneList;
    /// UpdateSlides rebuilds it.
    /// </summary>
    private bool[] slidesInstalledArr;
    /// <summary>
    /// Five lists of time texts, one per slot. A slot's count decides which entry SetIndex
    /// preselects and whether the chosen time index is in range when clicking.
    /// </summary>
    private List<string>[] timeList;
    /// <summary>
    /// Scene code for each slot, published with ProjectorPassMessage when slot curIndex is
    /// projected.
    /// </summary>
    private string[] sceneList = new string[] { "304", "309", "305", "302", "308" };
    KeystrokeLayer layer;
    CommonMidMsgInfo<int> noteMidMsgInfo;
    /// <summary>
    /// Per-slot flags set by ChangeSlidesState; a true slot shows a tip in ClickSelf instead of
    /// projecting.
    /// </summary>
    List<bool> slideStateList = new List<bool>() { false, false, false, false, false };
    bool isClick = false;

    private void OnEnable()
    {
        // The message key is the starting slot and must be 0 to 4, since it indexes the
        // five-element arrays.
        noteMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<int>>("projector");
        curIndex = noteMidMsgInfo.key;
        layer = KeystrokeManager.FindBaseUILayer(transform.parent);
        timeList = new List<string>[5];
        timeList[0] = new List<string>(); timeList[1] = new List<string>(); timeList[2] = new List<string>();
        timeList[3] = new List<string>(); timeList[4] = new List<string>();
        // Slot 3 always gets one entry, matching its slide being installed by default in
        // UpdateSlides.
        timeList[3].Add(I18NManager.instance.GetText("100004_other_2"));
        
        // Each block works the same way: past a given section all its entries are added, otherwise
        // each entry needs its own task id. For example, at section 200014 this test fails, so
        // slot 0 gets "100004_other_3" only if task 300399 exists. Block order fixes the order of
        // entries inside each list.
        if(GameController.manager.envInfo.curSection > 200014)
        {
            timeList[0].Add(I18NManager.instance.GetText("100004_other_3"));
        }
        else
        {
            if(QA.taskMan.HasTaskId(300399))
            {
                timeList[0].Add(I18NManager.instance.GetText("100004_other_3"));
            }
        }

        if(GameController.manager.envInfo.curSection > 200015)
        {
            timeList[2].Add(I18NManager.instance.GetText("100004_other_3"));
            timeList[2].Add(I18NManager.instance.GetText("100004_other_4"));
            timeList[4].Add(I18NManager.instance.GetText("100004_other_8"));
        }
        else
        {
            if (QA.taskMan.HasTaskId(300439))
            {
                timeList[2].Add(I18NManager.instance.GetText("100004_other_3"));
            }
            if (QA.taskMan.HasTaskId(300440))
            {
                timeList[2].Add(I18NManager.instance.GetText("100004_other_4"));
            }
            if (QA.taskMan.HasTaskId(300404))
            {
                timeList[4].Add(I18NManager.instance.GetText("100004_other_8"));
            }
        }
      
        if(GameController.manager.envInfo.curSection > 200016)
        {
            timeList[0].Add(I18NManager.instance.GetText("100004_other_4"));
            timeList[2].Add(I18NManager.instance.GetText("100004_other_6"));
            timeList[1].Add(I18NManager.instance.GetText("100004_other_5"));
        }
        else
        {
            if (QA.taskMan.HasTaskId(300433))
            {
                timeList[0].Add(I18NManager.instance.GetText("100004_other_4"));
            }
            if (QA.taskMan.HasTaskId(300434))
            {
                timeList[2].Add(I18NManager.instance.GetText("100004_other_6"));
            }
            if (QA.taskMan.HasTaskId(300435))
            {
                timeList[1].Add(I18NManager.instance.GetText("100004_other_5"));
            }
        }
       

        if(GameController.manager.envInfo.curSection > 200017)
        {
            timeList[0].Add(I18NManager.instance.GetText("100004_other_5"));
            timeList[2].Add(I18NManager.instance.GetText("100004_other_7"));
            timeList[1].Add(I18NManager.instance.GetText("100004_other_9"));
        }
        else
        {
            if (QA.taskMan.HasTaskId(300436))
            {
                timeList[0].Add(I18NManager.instance.GetText("100004_other_5"));
            }
            if (QA.taskMan.HasTaskId(300437))
            {
                timeList[2].Add(I18NManager.instance.GetText("100004_other_7"));
            }
            if (QA.taskMan.HasTaskId(300438))
            {
                timeList[1].Add(I18NManager.instance.GetText("100004_other_9"));
            }
        }

        // Visuals are reset first; UpdateSlides ends by calling SetIndex, which needs timeList
        // already filled.
        InitObjectState();
        UpdateSlides();
    }
    private void InitObjectState()
    {
        buttonON.SetActiveFast(false);
        lightON.SetActiveFast(false);
        timeMask.gameObject.SetActiveFast(true);
        sceneTime.alpha = 0;
        rollIndex = 15;
        lightTwinkleIndex = 3;
        tipsText.DOFade(0, 0);
    }

    public void SetIndex(int index)
    {
        curIndex = index;
        // With a slide installed, the last time entry of the slot is selected, e.g. three entries
        // select index 2.
        if(slidesInstalledArr[curIndex])
        {
            projectorTime.Select(timeList[curIndex].Count - 1);
        }
        else
        {
            // Without a slide the first entry, index 0, is selected.
            projectorTime.Select(0);
        }
    }

    public void SetTimeIndex(int index)
    {
        curTimeIndex = index;
    }


    public void UpdateSlides()
    {
        // Slot 3 starts installed; the others depend on the items used on room object 800495.
        slidesInstalledArr = new bool[] { false, false, false, true, false };
        if (GameController.manager.envInfo.roomObjectInfoDict.ContainsKey(800495))
        {
            List<int> objectId = GameController.manager.envInfo.roomObjectInfoDict[800495].usedInfoList;
            if (objectId.Contains(800448))
            {
                slidesInstalledArr[0] = true;
            }
            if (objectId.Contains(800461))
            {
                slidesInstalledArr[2] = true;
            }
            if (objectId.Contains(800498))
            {
                slidesInstalledArr[4] = true;
            }
            if (objectId.Contains(800497))
            {
                slidesInstalledArr[1] = true;
            }
        }
        // Assumes slidesArr and sceneSlideArr each hold at least five entries.
        for (int i = 0; i < slidesInstalledArr.Length; i++)
        {
            slidesArr[i].SetActiveFast(slidesInstalledArr[i]);
            for (int j = 0; j < sceneSlideArr[i].transform.childCount; j++)
            {
                GameObject go = sceneSlideArr[i].transform.GetChild(j).gameObject;
                go.SetActiveFast(slidesInstalledArr[i]);
                // Only switches the first grandchild on for flagged slots; a false flag leaves it
                // unchanged.
                if (slideStateList[i])
                    go.transform.GetChild(0).gameObject.SetActiveFast(slideStateList[i]);
            }
        }
        // Re-applies the selection so the preselected time matches the new install state.
        SetIndex(curIndex);
    }

    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();
        ClickSelf();
    }

    private async void ClickSelf()
    {
        // Guards against re-entry while the async sequence runs. Escape and right mouse stay
        // locked until a tip branch ends, or until OnDisable after a reveal.
        if (isClick)
            return;
        isClick = true;       
        SoundManager.instance.PlayEffect("Music/0 Prologue/Tape Start");
        turntable.raycastTarget = false;
        layer.SetKeyEnableState(KeyCode.Escape, false);
        layer.SetMouseEnableState(1, false);
        // Hides the button image for 0.2 s as click feedback, then shows it again.
        GetComponent<Image>().DOFade(0, 0);
        await UniTask.Delay(TimeSpan.FromSeconds(0.2));
        GetComponent<Image>().DOFade(1, 0);
        // Flagged slot: shows a tip, publishes an empty scene code and unlocks input right away.
        if (slideStateList[curIndex])
        {
            QA.dialogUI.ShowTip("100003_common_98",null);            
            QA.msgHub.Publish(new ProjectorPassMessage(""));
            turntable.raycastTarget = true;
            layer.SetKeyEnableState(KeyCode.Escape, true);
            layer.SetMouseEnableState(1, true);
        }
        else if(curTimeIndex >= 0 && curTimeIndex < timeList[curIndex].Count && slidesInstalledArr[curIndex])
        {
            // Projects only when the time index lies inside the slot's list and a slide is
            // installed. It publishes that slot's scene code, rolls the time, then flashes the
            // light.
            buttonON.SetActiveFast(true);
            QA.msgHub.Publish(new ProjectorPassMessage(sceneList[curIndex]));
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/Tape Bottom Noise");
            await TimeRoll();
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/GEASJIjsn");
            await LightTwinkle();
            // Half a second after the flash the page is hidden and ProjectorChangeSceneMessage is
            // published.
            Util.DelayExecuteWithSecond(0.5f, () =>
            {
                QA.interfaceUIMan.HidePage("ChapterThreeProjector");
                turntable.raycastTarget = true;
                QA.msgHub.Publish(new ProjectorChangeSceneMessage());
            });
        }
        else
        {
            // Remaining case: clears the time display and publishes an empty scene code. tipsText
            // shows for 1.5 s, then fades out over 1 s.
            projectorTime.SetText(new List<string>());
            QA.msgHub.Publish(new ProjectorPassMessage(""));
            tipsText.DOFade(1, 0);
            await UniTask.Delay(TimeSpan.FromSeconds(1.5));
            tipsText.DOFade(0, 1);
            turntable.raycastTarget = true;
            layer.SetKeyEnableState(KeyCode.Escape, true);
            layer.SetMouseEnableState(1, true);
        }
        // In the projection branch this runs right after LightTwinkle, before the delayed page
        // hide fires.
        isClick = false;

    }

    private async UniTask TimeRoll()
    {
        // Fills the time display with the slot's list before the mask rolls over it.
        projectorTime.SetText(timeList[curIndex]);
        while (rollIndex >= 0)
        {
            // Each pass slides the mask down to y -46 in 0.1 s, then snaps it back to 41, so 16
            // passes take about 1.6 s. On the last pass the mask hides, the scene time shows and
            // the noise effect stops.
            await timeMask.transform.DOLocalMove(new Vector3(4.6f, -46, 0), 0.1f).SetEase(Ease.Linear).ToUniTask();
            timeMask.transform.localPosition = new Vector3(4.6f, 41, 0);
            if (rollIndex == 0)
            {
                timeMask.gameObject.SetActiveFast(false);
                sceneTime.alpha = 1;
                SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 1/Tape Bottom Noise");
            }
            rollIndex--;
        }
    }

    private async UniTask LightTwinkle()
    {
        // Each cycle is 0.2 s on then 0.2 s off, and the last cycle leaves the light on, so three
        // cycles take about 1.2 s.
        while (lightTwinkleIndex >= 1)
        {
            lightON.SetActiveFast(true);
            await UniTask.Delay(TimeSpan.FromSeconds(0.2f));
            lightON.SetActiveFast(false);
            await UniTask.Delay(TimeSpan.FromSeconds(0.2f));
            if (lightTwinkleIndex == 1)
                lightON.SetActiveFast(true);
            lightTwinkleIndex--;
        }
    }

    public bool GetCurSlideState(int index)
    {
        return slideStateList[index];
    }

    public void ChangeSlidesState()
    {
        // Slot 1 is always cleared; the other slots follow task ids.
        slideStateList[0] = QA.taskMan.HasTaskId(11205);
        slideStateList[1] = false;
        slideStateList[2] = QA.taskMan.HasTaskId(300426);
        slideStateList[3] = QA.taskMan.HasTaskId(11019);
        slideStateList[4] = QA.taskMan.HasTaskId(300409);
        // Slot 1 is skipped, so its slide's first child is left as it is.
        for (int i = 0; i < slidesArr.Length; i++)
        {
            if(i!=1)
            slidesArr[i].transform.GetChild(0).gameObject.SetActiveFast(slideStateList[i]);
        }
    }

    private void OnDisable()
    {
        // Re-enables Escape and right mouse, which the projection branch leaves disabled when it
        // hides the page.
        layer.SetKeyEnableState(KeyCode.Escape, true);
        layer.SetMouseEnableState(1, true);
    }
}
