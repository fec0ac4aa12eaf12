/*
 * Builds chapter-three puzzle pages, plus one chapter-four page, by hand with just the fields each
 * component reads. It opens them through PageTest and drives them with pointer events and timed
 * frames. Each test checks that only the right input adds the puzzle's task, plays its dialog and
 * closes the page. The helpers flip PageTest's argument order so a child reads as New(parent).
 * Page places a component under a page opened by id, and Closed waits up to two seconds for that
 * page to go inactive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Chapter-three puzzle pages, wired as their prefabs are, on an interface page.
public class LateChapterPuzzleTests : PageTest
{
    private GameObject New(Transform parent = null, string name = "Go") => New(name, parent);

    private T Add<T>(Transform parent) where T : Component => Add<T>(typeof(T).Name, parent);

    // The puzzle on a page as ShowPage leaves it.
    private T Page<T>(string id) where T : Component => Add<T>(Page(id).transform);

    /// <summary>
    /// The page object is the component's parent, because Page adds the component under
    /// Page(id).transform.
    /// </summary>
    private static bool Closed(Component c) => EngineLoop.RunUntil(() => !c.transform.parent.gameObject.activeSelf, 2f);

    [Fact]
    public void TrapdoorOpensFromItsRoomObjectAndUnlocksAt123()
    {
        // faults is asserted empty at the end, so anything it gathers during the run fails the
        // test.
        using var faults = new Faults();
        (gc.envInfo.curChapter, gc.envInfo.curSection) = (100004, 200016);
        // Registered in place of the prefab, so clicking the trapdoor object loads this hand-built
        // page.
        EngineLoop.RegisterAsset("Prefab/Pages/InterfaceUI/ChapterThreeTrapDoor", () =>
        {
            T Part<T>(Transform parent) where T : Component
            {
                GameObject go = new GameObject(typeof(T).Name);
                go.AddComponent<RectTransform>().SetParent(parent, false);
                // Reuses a component the object already has, since the RectTransform added above
                // cannot be added twice.
                return go.GetComponent<T>() != null ? go.GetComponent<T>() : go.AddComponent<T>();
            }
            GameObject page = Part<BaseInterfaceUI>(null).gameObject;
            TrapDoor td = Part<TrapDoor>(page.transform);
            td.gameObject.AddComponent<CanvasGroup>();
            (td.lockButton, td.lockCanvasGroup) = (Part<ThreeTrapdoorLock>(td.transform), Part<CanvasGroup>(td.transform));
            td.lockButton.gameObject.AddComponent<Button>();
            td.lockButton.id = 800512;
            (td.lockCatchTransform, td.handleSelectGroup, td.tipUI) = (Part<RectTransform>(td.transform), Part<RectTransform>(td.transform).gameObject, Part<RectTransform>(td.transform).gameObject);
            TrapDoorPassword pw = Part<TrapDoorPassword>(td.transform);
            (td.locker, pw.box) = (pw.gameObject, td);
            pw.gameObject.AddComponent<CanvasGroup>();
            for (int i = 0; i < 3; i++)
            {
                PasswordInteract w = Part<PasswordInteract>(pw.transform);
                (w.passwordLock, w.index, w.imageTrans) = (pw, i, Part<Image>(w.transform).rectTransform);
                w.imageTrans.sizeDelta = new Vector2(100f, 1200f);
            }
            // The password wheels stay hidden until the lock button is clicked.
            pw.gameObject.SetActive(false);
            return page;
        });
        // Scene objects the solved trapdoor looks up by name: the roadblock is destroyed and
        // CakeLight's child is switched on.
        foreach (string name in new[] { "BeforeLightONRoadblock", "ActivityDoor_CC", "OpenDoorPos" })
            New(null, name);
        New(New(null, "CakeLight").transform).SetActive(false);
        ClickableObject trapdoor = New(null, "Trapdoor").AddComponent<ClickableObject>();
        trapdoor.id = 800523;

        trapdoor.PointerClickDetailOperation();
        Assert.True(EngineLoop.RunUntil(() => gc.interfaceUIManager.activePageStack.Count > 0, 2f));
        Assert.Equal("ChapterThreeTrapDoor", gc.interfaceUIManager.activePageStack.Peek().Key);
        TrapDoor page = gc.interfaceUIManager.activePageStack.Peek().Value.GetComponentInChildren<TrapDoor>();
        Run(0.5f);
        // A pointer enter comes first, as it would from a real pointer hovering before the click.
        Send(page.lockButton, ExecuteEvents.pointerEnterHandler);
        Click(page.lockButton);
        Run(0.6f);
        TrapDoorPassword pw = page.locker.GetComponent<TrapDoorPassword>();
        Assert.True(pw.gameObject.activeSelf && !page.tipUI.activeSelf);

        // From 5-4-5 each wheel turns down to 1-2-3.
        foreach ((int wheel, int steps) in new[] { (0, 4), (1, 2), (2, 1) })
            for (int s = 0; s < steps; s++)
            {
                pw.passwordInteractArr[wheel].MoveDown();
                Run(0.3f);
            }
        Assert.False(QA.taskMan.HasTaskId(300416));
        // The loop stops at 1-2-4, since 5 − 1 = 4, so this last step to 1-2-3 is what adds task
        // 300416.
        pw.passwordInteractArr[2].MoveDown();
        Run(0.3f);
        Assert.True(QA.taskMan.HasTaskId(300416) && gc.dialogUI.gameObject.activeSelf);
        Assert.True(GameObject.Find("CakeLight").transform.GetChild(0).gameObject.activeSelf && GameObject.Find("BeforeLightONRoadblock") == null);
        // Play keeps running until the dialog ends and the page stack is empty.
        Assert.True(Play(() => gc.interfaceUIManager.activePageStack.Count == 0, 10f));
        Assert.Empty(faults);
    }

    [Fact]
    public void TrophyStandOpensWhenEveryStarIsTurnedUpright()
    {
        TrophyStand ts = Page<TrophyStand>("ChapterThreeTrophyStand");
        Transform t = ts.transform;
        (ts.doorImg, ts.doorPos0, ts.doorPos1) = (Add<Image>(t), New(t).transform, New(t).transform);
        (ts.handleSelectGroup, ts.tipUI, ts.starArr) = (New(t), New(t), new TrophyStandStar[4]);
        // Built from last to first so each star's nextStar already exists when it is set.
        for (int i = 3; i >= 0; i--)
        {
            TrophyStandStar s = ts.starArr[i] = Add<TrophyStandStar>(t);
            (s.trophyStand, s.nextStar) = (ts, i < 3 ? ts.starArr[i + 1] : null);
        }
        Open(ts);
        // Clicking star 0 also turns star 1 one step out of five; a second click while it is still
        // turning is ignored.
        int before = ts.starArr[1].angleIndex;
        Click(ts.starArr[0]);
        Click(ts.starArr[0]); // still turning: ignored
        Assert.Equal((before + 1) % 5, ts.starArr[1].angleIndex);

        // Each star in turn is turned upright; the next star, dragged along, is fixed next.
        for (int i = 0; i < 4; i++)
            while (ts.starArr[i].angleIndex != 0)
            {
                // 0.7 s lets the previous turn finish, and the task must not appear before all
                // four stars are upright.
                Run(0.7f);
                Assert.False(QA.taskMan.HasTaskId(300502));
                Click(ts.starArr[i]);
            }
        // 2.5 s covers the door opening after the last star.
        Run(2.5f);
        Assert.True(QA.taskMan.HasTaskId(300502) && !ts.doorImg.gameObject.activeSelf && ts.tipUI.activeSelf);
    }

    [Fact]
    public void ClockGameIsSolvedOnlyWithBothHandsOnTheTarget()
    {
        ClockGame cg = Page<ClockGame>("ChapterThreeClockGame");
        Transform t = cg.transform;
        (cg.maskImage, cg.tipImage, cg.tipSprite) = (Add<Image>(t), Add<Image>(t), new List<Sprite>(new Sprite[8]));
        (cg.hourHandTransform, cg.minuteHandTransform) = (New(t).transform, New(t).transform);
        (cg.hourButton, cg.minuteButton) = (Add<ClockClickButton>(t), Add<ClockClickButton>(t));
        (cg.hourButton.pointer, cg.minuteButton.pointer) = (Add<Image>(t), Add<Image>(t));
        Open(cg);

        // The player holds a hand down and lets go when it points where wanted.
        void Turn(ClockClickButton b, Transform hand, float at)
        {
            Send(b, ExecuteEvents.pointerDownHandler);
            // Holds the button until the hand is within 4° of the target, then releases it.
            EngineLoop.RunUntil(() => Mathf.Abs(hand.eulerAngles.z - at) < 4f, 10f);
            Send(b, ExecuteEvents.pointerUpHandler);
        }
        int task = (int)TaskList.SendClockEmailToすずの;
        // Hour at 315° with minute at 150° is wrong and adds no task; moving the minute to 90°
        // solves it.
        Turn(cg.hourButton, cg.hourHandTransform, 315f);
        Turn(cg.minuteButton, cg.minuteHandTransform, 150f);
        Assert.False(QA.taskMan.HasTaskId(task));
        Turn(cg.minuteButton, cg.minuteHandTransform, 90f);
        Assert.True(QA.taskMan.HasTaskId(task) && cg.maskImage.gameObject.activeSelf);
        gc.dialogUI.AutoFinishDialog(); // tip 100003_game_20
        Assert.True(Closed(cg));
    }

    [Fact]
    public void DvdShowsThePictureAfterTheThreeChannelCodes()
    {
        ChapterThreeDVD dvd = Page<ChapterThreeDVD>(nameof(ChapterThreeDVD));
        Transform t = dvd.transform;
        // Both button fields point at the same DVDBtn.
        DVDBtn d = dvd.dvdBtn = dvd.dVDBtn = Add<DVDBtn>(t);
        BlinkLight Light() { BlinkLight l = Add<BlinkLight>(t); (l.blinkLightObj, l.activeBlinkLightObj) = (New(t), New(t)); return l; }
        (dvd.lightGroup1, dvd.lightGroup2, dvd.lightGroup3, dvd.dvdImageGlitch) = (Light(), Light(), Light(), new Material((Shader)null));
        (d.nosignalObj, d.snowflakesObj) = (New(t), New(t));
        (dvd.nosignalObj, dvd.snowflakesObj, dvd.speakAnimator) = (d.nosignalObj, d.snowflakesObj, Add<FrameAnimation2D>(t));
        (d.tipObj1, d.tipObj2, d.tipObj3, d.tVClose, d.canClick) = (New(t), New(t), New(t), Add<Image>(t), true);
        (d.topText1, d.topText2, d.topText3, d.tVList) = (Add<Text>(t), Add<Text>(t), Add<Text>(t), new List<GameObject>());
        (d.leftBtn, d.rightBtn) = (Add<Button>(t), Add<Button>(t));
        for (int i = 0; i < 5; i++)
            d.tVList.Add(New(New(t).transform).transform.parent.gameObject);
        Open(dvd);

        // Left knob steps 1, right knob steps 3; the channel is their sum.
        void Turn(string knobs)
        {
            foreach (char k in knobs)
            {
                // A click is sent only once the button accepts clicks again.
                EngineLoop.RunUntil(() => d.canClick, 3f);
                Click(k == 'L' ? d.leftBtn : d.rightBtn);
                Run(1.1f);
            }
        }
        // The comments' sums imply wrapping at 20: 8 matches no code; 8+3 = 11, 11+5 = 16 and 16+9
        // = 25 shows as 5.
        Turn("LLRR"); // 8
        Assert.Equal(NewDVDStatus.None, dvd.currentstatus);
        Turn("R"); // 11
        Turn("LLR"); // 16
        Turn("RLRLL"); // 5
        Run(2f);
        int task = (int)TaskList.LeaveWithに奈の;
        Assert.False(QA.taskMan.HasTaskId(task));
        // The task is added only once this dialog ends, and then the page closes.
        gc.dialogUI.AutoFinishDialog(); // dialog 500533
        Assert.True(EngineLoop.RunUntil(() => QA.taskMan.HasTaskId(task), 5f) && Closed(dvd));
    }

    [Fact]
    public void StarLinksOnlyWhenHeldUntilTheHeartLineIsFull()
    {
        StarGroup g = Page<StarGroup>("ChapterThreeNightSky");
        (g.star, g.heartLineImage) = (Add<Star>(g.transform), Add<Image>(g.transform));
        g.star.clickTipsImage = Add<Image>(g.transform);
        (g.star.heartLineImage = g.heartLineImage).fillAmount = 0.5f;
        Open(g);
        bool linked = false;
        g.DrawStar(() => linked = true);
        Assert.True(g.heartLineImage.fillAmount == 0f && g.star.clickTipsImage.gameObject.activeSelf);

        Send(g.star, ExecuteEvents.pointerDownHandler);
        Run(3f);
        Send(g.star, ExecuteEvents.pointerUpHandler);
        // Three seconds of holding fill only part of the line, and letting go drains it back to 0.
        Assert.InRange(g.heartLineImage.fillAmount, 0.1f, 0.4f);
        Run(6f);
        Assert.Equal(0f, g.heartLineImage.fillAmount); // let go early: the line drains away
        Send(g.star, ExecuteEvents.pointerDownHandler);
        // Holding without release fills the line and fires the link callback.
        Assert.True(EngineLoop.RunUntil(() => linked, 20f));
    }

    [Fact]
    public void LiarTextAppearsAfterThreeStatementsAndClickingItClosesThePages()
    {
        ZCYYLTalk talk = Page<ZCYYLTalk>("ChapterThreeTalk");
        Transform t = talk.transform;
        (talk.bloodArr, talk.lierText) = (new[] { Add<Image>(t), Add<Image>(t), Add<Image>(t) }, Add<Text>(t));
        ZCYYLTalkLier lier = talk.lierText.gameObject.AddComponent<ZCYYLTalkLier>();
        lier.backgroundImage = Add<Image>(t);
        GameObject word = Add<Text>(t).gameObject;
        word.AddComponent<ZCYYLTalkWord>();
        word.SetActive(false);
        var items = new ZCYYLTalkItem[3];
        for (int i = 0; i < 3; i++)
        {
            ZCYYLTalkItem item = items[i] = Add<ZCYYLTalkItem>(t);
            (item.talk, item.talkWordPrefab, item.key, item.image) = (talk, word, "k" + i, item.gameObject.AddComponent<Image>());
            item.horizontalLayoutGroup = item.gameObject.AddComponent<HorizontalLayoutGroup>();
        }
        Open(talk);

        Click(items[0]);
        Click(items[1]);
        Run(5.5f);
        // After two statements the second blood image is opaque and the liar text is still hidden.
        Assert.True(talk.bloodArr[1].color.a == 1f && !talk.lierText.gameObject.activeSelf);
        Click(items[2]);
        Run(5.5f);
        // The third statement shows the liar text and makes it clickable.
        Assert.True(talk.lierText.gameObject.activeSelf && talk.lierText.raycastTarget);

        Click(lier);
        Run(1f);
        Assert.True(talk.gameObject.activeInHierarchy); // until dialog 500580 ends
        gc.dialogUI.AutoFinishDialog();
        Assert.True(Closed(talk) && gc.interfaceUIManager.activePageStack.Count == 0);
    }

    [Fact]
    public void TouchFaceKeepsTheChoiceToConfessOrKeepSilent()
    {
        using var faults = new Faults();
        QA.plotBranchMan.Init();
        GameObject player = New(null, "Player");
        player.SetActive(false);
        PlayerControl.instance = player.AddComponent<PlayerControl>();
        PlayerControl.instance.playerAnimControl = player.AddComponent<PlayerAnimControl>();
        // The same page is rebuilt for each pass; Play passes the choice on, 1 to confess and 0 to
        // keep silent.
        foreach (int choice in new[] { 1, 0 }) // confess, then keep silent
        {
            // Fill adds a component for each field the page needs, named by its type.
            ChapterFourTouchFace face = TestGame.Fill(Page<ChapterFourTouchFace>("ChapterFourZCY"), (t, p) => Add(t, t.Name, p));
            Open(face);
            Assert.True(Play(() => !face.gameObject.activeInHierarchy, 60f, choice));
            Assert.Equal(choice == 1, QA.plotBranchMan.info.isConfess);
            // The choice is checked both in the live branch and in the saved "plotBranch" message,
            // and dialog 500657 ends on either path.
            Assert.Equal(choice == 1, DataUtil.GetMidMsgInfo<PlotBranchInfoMidMsgInfo>("plotBranch").plotBranchInfo.isConfess);
            Assert.Contains(500657, gc.envInfo.finishedDialogIdList);
        }
        Assert.Empty(faults);
    }
}
