/*
 * Runs prologue and chapter-one story pages inside a game booted fresh for each test. Pages are
 * built from bare components, pushed on the interface page stack, then opened and driven by
 * clicks, tool use or mouse moves. Story dialog is read to its end by Read, which clicks the
 * dialog's next button until it closes and can assert the dialog id was recorded. Asserts follow
 * task ids, shared message flags and the pages closing themselves, and Dispose tears the game
 * down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Prologue and chapter-one story pages, each wired as its prefab is, as interface pages of a booted new game.
public class ProloguePuzzleTests : IDisposable
{
    /// <summary>
    /// gc is GameController.manager as it stands after the boot and the opening dialog, read once
    /// in the constructor.
    /// </summary>
    private readonly GameController gc;

    public ProloguePuzzleTests()
    {
        TestGame.BootNewGame();
        // The opening dialog must be read through, then 2 s pass, before any test page is built.
        Read(500039); // the prologue's opening (A0) plays out first
        Wait(2f);
        gc = GameController.manager;
        new GameObject("ChopVegetablesPos");
    }

    public void Dispose() => TestGame.DestroyAll();

    private static T Ui<T>(Transform parent) where T : Component => (T)Ui(typeof(T), parent);

    /// <summary>
    /// Ui makes a GameObject named after the type, with a RectTransform placed under parent without
    /// keeping world position; a null parent leaves it at the scene root. When the type is
    /// RectTransform or Transform the component already exists, so it is returned instead of added
    /// twice.
    /// </summary>
    private static Component Ui(Type type, Transform parent)
    {
        var go = new GameObject(type.Name);
        go.AddComponent<RectTransform>().SetParent(parent, false);
        return go.GetComponent(type) != null ? go.GetComponent(type) : go.AddComponent(type);
    }

    /// <summary>
    /// Ui is the factory TestGame.Fill gets, so every part it makes comes from Ui.
    /// </summary>
    private static T Fill<T>(T c) where T : Component => TestGame.Fill(c, Ui);

    // An interface page as ShowPage leaves it on the page stack, not yet shown.
    private T Page<T>(string id) where T : BaseInterfaceUI
    {
        var go = new GameObject(id);
        // The object is made inactive before any component is added, so the page's Awake and
        // OnEnable wait for Open.
        go.SetActive(false);
        go.AddComponent<RectTransform>().SetParent(gc.interfaceUIManager.activePageParent, false);
        // The id is pushed with the object so tests can read the top of activePageStack by key.
        gc.interfaceUIManager.activePageStack.Push(new KeyValuePair<string, GameObject>(id, go));
        return go.AddComponent<T>();
    }

    private static void Open(Component page)
    {
        page.gameObject.SetActive(true);
        // One frame of 1/30 s runs so the page's enable and Start work happens before the test
        // acts.
        EngineLoop.Frame(1f / 30f);
    }

    /// <summary>
    /// A condition that is never true makes RunUntil run the whole time, and its result is ignored.
    /// </summary>
    private static void Wait(float seconds) => EngineLoop.RunUntil(() => false, seconds);

    // The TV screen's snow in the room; the pages switch its child.
    private static GameObject Snow(bool on)
    {
        // The Snow child of a root EventTVScreenSnow object is returned so a test can read whether
        // a page switched it.
        var snow = new GameObject("Snow");
        snow.transform.SetParent(new GameObject("EventTVScreenSnow").transform, false);
        snow.SetActive(on);
        return snow;
    }

    // The player reads the next dialog (or tip) to its end: a press ends a line's typing, the next one goes on.
    private static void Read(int dialogId = 0)
    {
        // Up to 30 s is allowed for the dialog to appear. The next button is then clicked on each
        // check of the condition until the dialog closes, again within 30 s. A dialogId of 0 skips
        // the finishedDialogIdList check.
        Assert.True(EngineLoop.RunUntil(() => QA.dialogUI.gameObject.activeSelf, 30f));
        Assert.True(EngineLoop.RunUntil(() =>
        {
            ExecuteEvents.Execute(QA.dialogUI.nextBtn.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            return !QA.dialogUI.gameObject.activeSelf;
        }, 30f));
        if (dialogId > 0)
            Assert.Contains(dialogId, GameController.manager.envInfo.finishedDialogIdList);
    }

    [Fact]
    public void GroupPhotoLosesItsPeopleOnceThenClosesWithBothTasks()
    {
        PupuGroupPhoto photo = Fill(Ui<PupuGroupPhoto>(Page<BaseInterfaceUI>("ProloguePuPuGroupPhoto").transform));
        // Two 4×4 sprites from blank textures let the test tell havePeople and noPeople apart by
        // reference.
        Sprite Sprite() => UnityEngine.Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        (photo.havePeople, photo.noPeople) = (Sprite(), Sprite());
        // Opening the page adds task 300276 at once, with the people shown. The people are gone
        // only after dialog 500858 and 9 s more.
        Open(photo.transform.parent);
        Assert.True(QA.taskMan.HasTaskId(300276) && photo.groupPhoto.sprite == photo.havePeople);
        Read(500858);
        Wait(9f);
        Assert.Same(photo.noPeople, photo.groupPhoto.sprite);
        Read(500859);
        Assert.True(QA.taskMan.HasTaskId(300277) && DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("pupuGroupPhoto").key);
        // The page closes itself within 2 s of dialog 500859.
        Assert.True(EngineLoop.RunUntil(() => !photo.gameObject.activeInHierarchy, 2f));
    }

    [Fact]
    public void LighterOnTheCakeLightsTheCandlesThenTheDinnerEndsWithItsTask()
    {
        using var faults = new Faults();
        PrologueDinnerTableUI table = Fill(Page<PrologueDinnerTableUI>("PrologueDinnerTableUI"));
        Cake cake = Ui<Cake>(table.transform);
        (cake.tableUI, cake.id) = (table, 800170);
        Open(table);
        cake.PointerUpOperation(QA.toolMan.toolInfoDict[1200001]); // the lighter
        Assert.False(cake.gameObject.activeSelf);
        // After 4.5 s the second candlelight group is fully shown. Dialog 500150 then leaves the
        // broken cake shown and task 300274 not yet added; 500151 adds it and restores the whole
        // cake with the black candles.
        Wait(4.5f);
        Assert.Equal(1f, table.candlelightCanvasGroup2.alpha);
        Read(500150);
        Assert.True(table.brokenCake.alpha == 1f && !QA.taskMan.HasTaskId(300274));
        Read(500151);
        Assert.True(QA.taskMan.HasTaskId(300274));
        Assert.Equal((1f, 0f, 1f), (table.normalCakeCanvas.alpha, table.brokenCake.alpha, table.blackCandleGroup.alpha));
        Assert.Empty(faults);
    }

    [Fact]
    public void TVNewsRunsWithTheDialogThenSwitchesOffAndClosesThePage()
    {
        using var faults = new Faults();
        PrologueTVUI tv = Ui<PrologueTVUI>(Page<BaseInterfaceUI>("PrologueTVUI").transform);
        // oldTVMat is set before Fill to a shader-less material, so the later assert can see that
        // the screen's image was given another material.
        tv.oldTVMat = new Material((Shader)null);
        Fill(tv);
        // A single news item starts hidden and goes into TVnewsList.
        GameObject news = Ui<Image>(tv.TVNews.transform).gameObject;
        news.SetActive(false);
        tv.TVNews.TVnewsList.Add(news);
        GameObject snow = Snow(true);
        Open(tv.transform.parent);
        Wait(1f);
        // One second after opening, the old TV image is on with a material other than oldTVMat,
        // and task 300292 is not yet added. TVNews has also been moved under AreaEffectCanvas.
        Assert.True(tv.oldTVImage.gameObject.activeSelf && tv.oldTVImage.material != tv.oldTVMat && !QA.taskMan.HasTaskId(300292));
        Assert.Equal("AreaEffectCanvas", tv.TVNews.transform.parent.name);
        Read(500041);
        Assert.True(news.activeSelf); // the news line of the dialog brings up the item
        // The task comes within 5 s of the dialog, and by then the snow is off; the page then
        // closes within 2 s.
        Assert.True(EngineLoop.RunUntil(() => QA.taskMan.HasTaskId(300292), 5f));
        Assert.False(snow.activeSelf);
        Assert.True(EngineLoop.RunUntil(() => !tv.gameObject.activeInHierarchy, 2f));
        Assert.Empty(faults);
    }

    [Fact]
    public void RemoteFlipsToItsBatteryBoxAndTwoBatteriesSwitchTheTVOn()
    {
        (gc.envInfo.curChapter, gc.envInfo.curSection) = (100002, 200001);
        RemoteControl remote = Ui<RemoteControl>(Page<BaseInterfaceUI>("ChapterOneRemoteControl").transform);
        remote.id = 800005;
        RemoteControlBatteryBox box = remote.remoteControlBatteryBox = Ui<RemoteControlBatteryBox>(remote.transform);
        box.id = 800111;
        // The battery box holds two battery images. The remote and box ids 800005 and 800111 are
        // set before Fill builds the other parts.
        box.batteryGoList.AddRange(new[] { Ui<Image>(box.transform).gameObject, Ui<Image>(box.transform).gameObject });
        Fill(remote);
        GameObject snow = Snow(false);
        Open(remote.transform.parent);

        // Each click toggles the view. After clicks 1 and 3, task 300581 is held and the battery
        // box image shows; after click 2 both are gone, so the task is removed on flipping back.
        foreach (bool back in new[] { true, false, true }) // flip, flip back, flip
        {
            remote.PointerClickDetailOperation();
            Assert.Equal((back, back), (QA.taskMan.HasTaskId(300581), remote.batteryBoxImage.gameObject.activeSelf));
        }
        Assert.Single(box.batteryGoList, b => b.activeSelf); // the opening (A0) leaves one battery in
        box.PointerUpOperation(QA.toolMan.toolInfoDict[1200007]); // the tape does not fit
        Assert.Single(box.batteryGoList, b => b.activeSelf);
        // Tool 1200010 turns both batteries on while task 300588 still waits. After the refused
        // third try, batteryList holds exactly 1200009 and 1200010.
        box.PointerUpOperation(QA.toolMan.toolInfoDict[1200010]);
        Assert.True(box.batteryGoList.All(b => b.activeSelf) && !QA.taskMan.HasTaskId(300588));
        box.PointerUpOperation(QA.toolMan.toolInfoDict[1200009]); // a third does not go in
        Assert.Equal(new List<int> { 1200009, 1200010 }, box.batteryList);
        // Reading that dialog adds task 300588, turns the snow on and sets the watchTV flag.
        Read();
        Assert.True(QA.taskMan.HasTaskId(300588) && snow.activeSelf && DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("watchTV").key);
    }

    [Fact]
    public void TapRunsOncePerDayAndWipingTheFaceInTheMirrorShowsTheShadow()
    {
        (gc.envInfo.curChapter, gc.envInfo.curSection) = (100002, 200001);
        // The builder for the mirror page's path makes a root page with one Mirror, one filled
        // Hand whose range is 300 × 300, and a filled mirror whose towel id is 800105.
        EngineLoop.RegisterAsset("Prefab/Pages/InterfaceUI/ChapterOneMirror", () =>
        {
            BaseInterfaceUI page = Ui<BaseInterfaceUI>(null);
            Mirror m = Ui<Mirror>(page.transform);
            m.handList.Add(Fill(Ui<Hand>(m.transform)));
            m.handList[0].range.rectTransform.sizeDelta = new Vector2(300f, 300f);
            Fill(m).towel.id = 800105;
            return page.gameObject;
        });
        ((RectTransform)gc.uiCanvas.transform).sizeDelta = new Vector2(1920f, 1080f);
        WashBasin basin = Fill(Ui<WashBasin>(Page<BaseInterfaceUI>("ChapterOneWashBasin").transform));
        basin.id = 800141;
        Open(basin.transform.parent);

        basin.PointerClickDetailOperation();
        Assert.True(QA.taskMan.HasTaskId(300132));
        // Removed and clicked again, the task is not added a second time; the test adds it back by
        // hand before waiting for the mirror page.
        QA.taskMan.RemoveTask(300132);
        basin.PointerClickDetailOperation(); // the tap runs once a day
        Assert.False(QA.taskMan.HasTaskId(300132));
        QA.taskMan.AddTaskId(300132);
        // The mirror page appears within 10 s and is found by type, since it comes from the
        // registered builder.
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<Mirror>() != null, 10f));
        Mirror mirror = Object.FindObjectOfType<Mirror>();
        Wait(0.5f);
        mirror.towel.PointerClickDetailOperation();
        Assert.True(EngineLoop.RunUntil(() => mirror.closeEyes.gameObject.activeSelf && !mirror.towel.gameObject.activeSelf, 2f));
        Assert.False(QA.taskMan.HasTaskId(300133)); // the face is not yet wiped
        // The canvas was sized 1920 × 1080, and each frame moves the mouse between x 900 and 1000
        // at y 540, around its centre. At 1/30 s a frame, the 150-frame cap is 5 s, and the loop
        // ends as soon as task 300133 appears.
        for (int i = 0; i < 150 && !QA.taskMan.HasTaskId(300133); i++) // wipe back and forth
        {
            Input.SetMousePosition(new Vector3(i % 2 == 0 ? 900f : 1000f, 540f, 0f));
            EngineLoop.Frame(1f / 30f);
        }
        Assert.True(QA.taskMan.HasTaskId(300133));
        // The shadow shows within 2 s of the wipe finishing.
        Assert.True(EngineLoop.RunUntil(() => mirror.zchShadow.gameObject.activeSelf, 2f));
    }
}
