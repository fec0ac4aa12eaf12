/*
 * Runs the face-washing faucet. WashBasinMidMsgInfo is read from JSON and holds the section in
 * which the basin was last used and whether the tutorial has been shown. WashBasin shows the
 * tutorial page once. On a click in a section where it has not run yet, it adds the feedback task,
 * turns the tap on and cycles the water images. After 3 seconds it turns the tap off, and when the
 * wash sound ends it opens the mirror page.
 */
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 洗脸盆临时消息
/// </summary>
public class WashBasinMidMsgInfo : ToObjectInfo
{
    //洗脸盆拖拽章节
    public int curSection;

    //是否出现教学
    public bool showTutorial;

    public override void ParseData(string str)
    {
        var json = JsonMapper.ToObject(str);

        // The explicit casts expect an int under "curSection" and a boolean under "showTutorial".
        curSection = (int)json["curSection"];
        showTutorial = (bool)json["showTutorial"];
    }
}

public class WashBasin : ClickableUI
{
    public Image faucetSwitch;

    public List<Image> waterList = new List<Image>();

    private WashBasinMidMsgInfo washBasinMidMsgInfo;

    private void OnEnable()
    {
        // Tweens are killed by their string ids, so a re-enable does not keep turning the tap from
        // an earlier use.
        DOTween.Kill("Open");
        DOTween.Kill("Close");

        foreach (var item in waterList)
        {
            item.gameObject.SetActiveFast(false);
        }

        faucetSwitch.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);

        washBasinMidMsgInfo = DataUtil.GetMidMsgInfo<WashBasinMidMsgInfo>("washBasin");

        if (!washBasinMidMsgInfo.showTutorial)
        {
            washBasinMidMsgInfo.showTutorial = true;
            QA.normalUIMan.ShowPage(NormalUIType.TeachingUI, new Dictionary<string, string> { { "type", "WashFace" } }, false);
        }
    }


    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();

        // Recording the section before anything else makes the wash run only once per section,
        // even if the object is re-enabled.
        if (washBasinMidMsgInfo.curSection == GameController.manager.envInfo.curSection)
            return;

        washBasinMidMsgInfo.curSection = GameController.manager.envInfo.curSection;
        QA.interfaceUIMan.SetExitState(false);
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/open water", false, 1f, 0f);
        QA.taskMan.AddTaskId(QA.articleMan.GetCurFeedback(id).taskId);

        DOTween.To(() => faucetSwitch.transform.localRotation, x => faucetSwitch.transform.localRotation = x, new Vector3(0, 0, 68), 0.8f).SetUpdate(true).SetId("Open")
            .OnComplete(() =>
            {
                for (int i = 0; i < waterList.Count; i++)
                {
                    waterList[0].gameObject.SetActiveFast(true);
                    int index = i;
                    if (index < waterList.Count - 1)
                    {
                        // Step i fires after i seconds and passes the visible water from image i
                        // to i+1. With 3 images, the switches happen at 0 s and 1 s.
                        Util.DelayExecuteWithSecondByMono(this, 1f * index, () =>
                        {
                            waterList[index].gameObject.SetActiveFast(false);
                            waterList[index + 1].gameObject.SetActiveFast(true);
                        });
                    }
                }

                Util.DelayExecuteWithSecond(3f, () =>
                {
                    DOTween.To(() => faucetSwitch.transform.localRotation, x => faucetSwitch.transform.localRotation = x, new Vector3(0, 0, 0), 0.8f).SetUpdate(true).SetId("Close")
                    .OnComplete(() =>
                    {
                        Util.DelayExecuteWithSecondsRealtimeByMono(this, 0.5f, () =>
                        {
                            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/washFace", false, 0.5f, 0f, () =>
                            {
                                QA.interfaceUIMan.ShowPage("ChapterOneMirror");
                            });
                        });
                    });
                });
            });
    }
}
