/*
 * Runs a music-box scene in which three puppet images appear as their tool ids are dropped on it,
 * and turning the handle plays a timed sequence that ends with a figure falling over. The saved
 * MusicBoxMidMsgInfo is fetched in OnEnable, before Start uses it to restore which puppets were
 * placed and whether the handle was already used. ToolUpOperation appends to that same object's
 * list. Start hands PlayMusicBoxAnim to the MusicBoxHandle as its callback, and task ids recorded
 * here gate the handle and the tip.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MusicBox : ClickableUI
{
    public List<MusicBoxCharacter> musicBoxCharacters = new List<MusicBoxCharacter>();
    public Image zcyImage;
    public Image zypImage;
    public Image wyImage;
    public Image zjjSitImage;
    public Image zjjLieImage;
    public GameObject bezelClose;
    public GameObject bezelOpen;
    public GameObject tipUIObj;
    public ClickableUI scripClickableUI;
    public MusicBoxHandle handleClickableUI;
    private int personCount;
    private MusicBoxMidMsgInfo musicBoxMidMsgInfo;
    private void OnEnable()
    {
        // Fetched here rather than in Start because Unity runs OnEnable before Start, which reads
        // it at once.
        musicBoxMidMsgInfo = DataUtil.GetMidMsgInfo<MusicBoxMidMsgInfo>("musicBox");
    }
    protected override void Start()
    {
        base.Start();
        // Hides all three puppets first, so the loop below shows only those whose ids are in the
        // saved list.
        ResetState();
        for (int i = 0; i < musicBoxMidMsgInfo.puppetIdList.Count; i++)
        {
            switch (musicBoxMidMsgInfo.puppetIdList[i])
            {
                // Each id maps to one image. A duration of 0 restores a saved puppet without the
                // 0.68 s fade used in ToolUpOperation. Ids not listed here are skipped.
                case 1200062:
                    zcyImage.transform.parent.gameObject.SetActiveFast(true);
                    zcyImage.DOFade(1, 0).SetEase(Ease.Linear);
                    break;
                case 1200070:
                    zypImage.transform.parent.gameObject.SetActiveFast(true);
                    zypImage.DOFade(1, 0).SetEase(Ease.Linear);
                    break;
                case 1200074:
                    wyImage.transform.parent.gameObject.SetActiveFast(true);
                    wyImage.DOFade(1, 0).SetEase(Ease.Linear);
                    break;
            }
        }
        // Counts the saved puppets so ToolUpOperation can tell when the third one arrives.
        personCount = musicBoxMidMsgInfo.puppetIdList.Count;
        // The handle was already used, so this restores the end state of PlayMusicBoxAnim: two
        // puppets mirrored, the figure lying down and the open bezel shown.
        if (musicBoxMidMsgInfo.isUsedHandle)
        {
            zypImage.transform.localScale = new Vector3(-1, 1, 1);
            wyImage.transform.localScale = new Vector3(-1, 1, 1);
            zjjSitImage.DOFade(0, 0);
            zjjLieImage.DOFade(1, 0);
            bezelClose.SetActiveFast(false);
            bezelOpen.SetActiveFast(true);
        }
        else
        {
            zjjSitImage.DOFade(1, 0);
            zjjLieImage.DOFade(0, 0);
        }
        
        // The handle calls this only after its own crank animation has run; see MusicBoxHandle.
        handleClickableUI.SetContent(delegate { PlayMusicBoxAnim(); });
    }


    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);
        switch (toolInfo.id)
        {
            case 1200062:
                zcyImage.transform.parent.gameObject.SetActiveFast(true);
                zcyImage.DOFade(1, 0.68f).SetEase(Ease.Linear);
                break;
            case 1200070:
                zypImage.transform.parent.gameObject.SetActiveFast(true);
                zypImage.DOFade(1, 0.68f).SetEase(Ease.Linear);
                break;
            case 1200074:
                wyImage.transform.parent.gameObject.SetActiveFast(true);
                wyImage.DOFade(1, 0.68f).SetEase(Ease.Linear);
                break;
        }

        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/figure");
        // The check is for exactly 3, so task 300560 is added on the step from 2 to 3.
        // MusicBoxHandle requires that task before it will turn.
        personCount += 1;
        if (personCount == 3)
        {
            QA.taskMan.AddTaskId(300560);
        }
        MusicBoxItemMessage _musicBoxItemMessage = new MusicBoxItemMessage(toolInfo.id);
        QA.msgHub.Publish<MusicBoxItemMessage>(_musicBoxItemMessage);
        
        GameController.manager.envInfo.HandleUsed(id, QA.toolMan.toolInfoDict[toolInfo.id].articleBaseId, true);
        
        // Appending the id saves the puppet, so Start shows it the next time the scene starts.
        musicBoxMidMsgInfo.puppetIdList.Add(toolInfo.id);
    }

    //播放音乐盒动画
    void PlayMusicBoxAnim()
    {
        // Set at the start, so Start restores the finished state the next time the scene starts.
        musicBoxMidMsgInfo.isUsedHandle = true;
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/Small white boat001", false, 0.7f);
        SoundManager.instance.ChangeMusicVolume(0.3f, 0);
        
        // Each character bobs with its own down and up times, so the three move out of step. For
        // example, 1.38 s down plus 1.45 s up gives a 2.83 s cycle.
        musicBoxCharacters[0].PlayPersonAnim(20, 1.38f, 1.45f, 4.68f, Ease.Linear);
        musicBoxCharacters[1].PlayPersonAnim(20, 1.65f, 1.72f, 3.80f, Ease.Linear);
        musicBoxCharacters[2].PlayPersonAnim(20, 1.56f, 1.36f, 5.65f, Ease.Linear);
        // Exit stays blocked until PlayZJJFigureFall re-enables it at the end of the fall.
        QA.interfaceUIMan.SetExitState(false);
        // Timeline: the boat effect starts fading at 7 s. At 10 s the tweens are stopped and the
        // figure falls. At 11 s task 300523 is added and the bezel opens.
        Util.DelayExecuteWithSecond(10, (() =>
        {
            zypImage.transform.localScale = new Vector3(-1, 1, 1);
            wyImage.transform.localScale = new Vector3(-1, 1, 1);
            // KillAll stops every active tween, including the characters' endless bob loops. The
            // fall tweens are created after this call, so it does not cancel them.
            DOTween.KillAll();
            DOTween.RestartAll();
            SoundManager.instance.ChangeMusicVolume(1, 3);
            PlayZJJFigureFall();
            Util.DelayExecuteWithSecond(1, () =>
            {
                QA.taskMan.AddTaskId(300523);
                bezelClose.SetActiveFast(false);
                bezelOpen.SetActiveFast(true);
            });
        }));

        // Fades the boat effect to 0, then stops it in the fade's callback.
        Util.DelayExecuteWithSecond(7, () =>
        {
            SoundManager.instance.ChangeEffectVolume("Music/2 ChapterTwo/Section 2/Small white boat001", 0, 3, () =>
            {
                SoundManager.instance.StopEffect("Music/2 ChapterTwo/Section 2/Small white boat001");
            });
        });
    }

    /// <summary>
    /// Tips the sitting figure to 90 degrees over 0.5 s while moving it onto the lying figure over
    /// 1 s. It awaits the move, then swaps the two images by fading, and only after that restores
    /// exit.
    /// </summary>
    private async void PlayZJJFigureFall()
    {
        DOTween.To(() => zjjSitImage.transform.localRotation, x => zjjSitImage.transform.localRotation = x,
            new Vector3(0, 0, 90), 0.5f).SetEase(Ease.InFlash);
        await DOTween.To(() => zjjSitImage.transform.position, x => zjjSitImage.transform.position = x,
            zjjLieImage.transform.position, 1f).SetEase(Ease.InFlash);
        zjjSitImage.DOFade(0, 0.5f);
        await zjjLieImage.DOFade(1, 0.05f);
        QA.interfaceUIMan.SetExitState(true);
    }

    void ResetState()
    {
        zcyImage.DOFade(0, 0);
        zypImage.DOFade(0, 0);
        wyImage.DOFade(0, 0);
    }

    private void Update()
    {
        // The tip is visible before the handle has been turned (300561 absent) and again once the
        // animation has finished (300523 present). It is hidden in between.
        tipUIObj.SetActiveFast(!QA.taskMan.HasTaskId(300561) || QA.taskMan.HasTaskId(300523));
    }
}
