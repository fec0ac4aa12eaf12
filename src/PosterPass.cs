/*
 * A clickable poster that moves the story to the section stored in the "nextDay" info and loads a
 * new scene behind a poster transition. In scene 309 of section 200017, it uses the base click
 * until task 300436 is held. After that it removes tool 1200095 and loads scene 304 instead of
 * 301.
 */
using Cysharp.Threading.Tasks;
using UnityEngine.SceneManagement;
using System;
using Spine.Unity;

public class PosterPass : ClickableObject
{
    public NextDayMidMsgInfo nextDayMidMsgInfo;

    private void OnEnable()
    {
        nextDayMidMsgInfo = DataUtil.GetMidMsgInfo<NextDayMidMsgInfo>("nextDay");
    }

    public override void PointerClickDetailOperation()
    {
        if (GameController.manager.envInfo.curSection == 200017)
        {
            if (SceneManager.GetActiveScene().name == "309" && !QA.taskMan.HasTaskId(300436))
            {
                base.PointerClickDetailOperation();
                return;
            }
        }
        // Not awaited, so the transition runs on its own after the click returns.
        ChangeScenes();
    }

    public async UniTask ChangeScenes()
    {
        // The section changes before the checks below, so the 200017 test there sees the new
        // section.
        GameController.manager.envInfo.curSection = nextDayMidMsgInfo.changeSection;
        GameController.manager.storyUI.Show();
        await UniTask.Delay(TimeSpan.FromSeconds(0.5));
        await GameController.manager.posterChangeSceneUI.AsyncShow();
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/Crossing 2");
        await UniTask.Delay(TimeSpan.FromSeconds(0.6));
        string targetSceneName = "301";
        if (GameController.manager.envInfo.curSection == 200017)
        {
            if (SceneManager.GetActiveScene().name == "309" && QA.taskMan.HasTaskId(300436))
            {
                DataUtil.RemoveTool(1200095);
                targetSceneName = "304";
            }
        }
        await QA.sceneLoadMan.WaitForLoadScene("301", targetSceneName);

        GameController.manager.storyUI.Hide();
        await UniTask.Delay(TimeSpan.FromSeconds(0.5));
        // Background music is restarted only when the target is scene 301: it starts at 0, then
        // ChangeMusicVolume(1, 2) is called.
        if (targetSceneName == "301")
        {
            SoundManager.instance.PlayMusic("Music/5 Background/neixinshijiebgm", 0f);
            SoundManager.instance.ChangeMusicVolume(1f, 2f);
        }
        GameController.manager.posterChangeSceneUI.AsyncHide();
    }
}
