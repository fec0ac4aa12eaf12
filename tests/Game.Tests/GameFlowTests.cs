using System;
using System.Collections.Generic;
using PelmeVio.DataClass;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameFlowTests : IDisposable
{
    /// <summary>
    /// The controller is added here too, so Dispose removes it along with everything Make created.
    /// </summary>
    private readonly List<GameObject> made = new List<GameObject>();
    private readonly GameController controller;

    // As the boot path joins them: a room of our own, the managers PreStart makes, then the
    // GameController from its prefab, whose Start runs in the next frame.
    public GameFlowTests()
    {
        GameScenes.Register();
        EngineLoop.RegisterScene("FlowRoomA", BuildRoom);
        // Room 210 is the target of the shipped door in the door test, and room 201 is the
        // chapter-two room of the save-slot test. Each room gets its camera from BuildRoom every
        // time it loads.
        EngineLoop.RegisterScene("210", BuildRoom);
        EngineLoop.RegisterScene("201", BuildRoom);
        SceneManager.LoadScene("FlowRoomA");
        // LoadScene only takes effect on the next frame, so this frame makes FlowRoomA the active
        // scene before the managers are created.
        EngineLoop.Frame(1f / 30f);
        BinaryDataManager.Instance.InitData();
        Make("ResourceManager").AddComponent<ResourceManager>();
        Make("I18NManager").AddComponent<I18NManager>();
        Make("ObjectPool").AddComponent<ObjectPool>();
        GameObject sound = Make("SoundManager");
        sound.AddComponent<SoundManager>().musicAudio = sound.AddComponent<AudioSource>();
        I18NManager.instance.Init();
        // A controller left by an earlier test class is destroyed first, so the only
        // GameController alive is the one made below.
        if (GameController.manager != null)
            UnityEngine.Object.DestroyImmediate(GameController.manager.gameObject);
        controller = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/Local/GameController")).GetComponent<GameController>();
        made.Add(controller.gameObject);
        // Section 200003 is the section the Article helper files its feedback rows under, so
        // clicks find those rows.
        controller.envInfo = new EnvironmentInfo { curSection = 200003 };
        controller.userInfo = new UserInfo();
        EngineLoop.Frame(1f / 30f);
    }

    public void Dispose()
    {
        foreach (GameObject go in made)
            UnityEngine.Object.DestroyImmediate(go);
    }

    private GameObject Make(string name)
    {
        var go = new GameObject(name);
        made.Add(go);
        return go;
    }

    // A room: the main camera the scripts look up by name and by tag.
    private void BuildRoom()
    {
        // Camera.main finds a camera by the MainCamera tag, and the scripts also look the object
        // up by this exact name, so both must be set.
        GameObject cam = Make("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();
    }

    /// <summary>
    /// Every text field the row does not use is set to an empty string, and the feedback type is
    /// stored as its int value.
    /// </summary>
    private static ArticleFeedbackInfo Feedback(ArticleFeedbackType type, string condition, string extra, int taskId) =>
        ArticleFeedbackInfo.CreateArticleFeedbackInfo(new ArticleFeedback
        {
            type = (int)type, condition = condition, extra = extra, taskId = taskId, changeImages = "", changeText = "",
            interactionSound = "", extraTextIds = "", openPrefabText = "", closePrefabText = ""
        });

    // A scene object with one section of feedback rows, as ArticleManager keeps it.
    private ClickableObject Article(int id, params ArticleFeedbackInfo[] rows)
    {
        var section = new ArticleSectionInfo { sectionId = 200003, feedbackInfoList = new List<ArticleFeedbackInfo>(rows) };
        // The entry is written straight into the manager's dictionary under the same id the
        // ClickableObject carries, so a click finds these rows without going through
        // ArticleManager.Init.
        controller.articleManager.articleBaseInfoDict[id] = new ArticleBaseInfo { id = id, articleSections = new List<ArticleSectionInfo> { section } };
        ClickableObject obj = Make("Article" + id).AddComponent<ClickableObject>();
        obj.id = id;
        return obj;
    }

    [Fact]
    public void SavedSlotReadsBackDeletesAndCheckpointAutosaves()
    {
        GameObject player = Make("Player");
        player.SetActive(false);
        PlayerControl.instance = player.AddComponent<PlayerControl>();
        PlayerControl.instance.directionScale = -1;
        player.transform.position = new Vector3(2, 0, 3);
        Camera.main.fieldOfView = 35;
        // A start time 90 s in the past gives a playTime of about 90, which is why 90 to 100 is
        // the accepted range below.
        controller.startTime = DateTime.Now.AddSeconds(-90);
        controller.envInfo.curTaskIdList.Add(300118);
        controller.userInfo.toolIdList.Add(1200052);
        DataUtil.GetMidMsgInfo<CalendarMidMsgInfo>("calender").saveCurSection = 200001;

        controller.SaveGame("3");
        controller.ReadGame("3", out UserInfo user, out EnvironmentInfo env);

        Assert.True(user.hasInfo && env.hasInfo && env.cameraInfo.hasInfo);
        Assert.InRange(env.playTime, 90, 100);
        Assert.Equal("FlowRoomA", env.curSceneName);
        // The player was placed at (2, 0, 3) but reads back at (2, 1, 3), so the stored position
        // is one unit higher.
        Assert.Equal(new Vector3(2, 1, 3), env.playerPos.ToVector3());
        Assert.Equal(-1, env.playerScaleX);
        Assert.Equal(35, env.cameraInfo.fieldOfView);
        Assert.Equal(new[] { 300118 }, env.curTaskIdList);
        Assert.Equal(new[] { 1200052 }, user.toolIdList);
        var thumbnail = new Texture2D(2, 2);
        Assert.True(thumbnail.LoadImage(user.screenShotData));
        // The screenshot is stored as an encoded image that LoadImage decodes. Its width is one
        // eighth of the screen's width.
        Assert.Equal(Screen.width / 8, thumbnail.width);
        controller.userInfo = user;
        // Clearing the cached mid-message infos makes GetMidMsgInfo read the calendar entry again
        // from the userInfo just read back. Getting 200001 here shows that the save kept it.
        controller.midMsgInfoDict.Clear();
        Assert.Equal(200001, DataUtil.GetMidMsgInfo<CalendarMidMsgInfo>("calender").saveCurSection);

        controller.DeleteSave("3");
        Assert.False(ES3.FileExists("SaveAndRead/Position_3"));
        // After DeleteSave, reading the same key gives infos with hasInfo false for both user and
        // environment.
        controller.ReadGame("3", out user, out env);
        Assert.False(user.hasInfo || env.hasInfo);

        controller.archivePointManager.Init();
        controller.taskManager.Init();
        // 300376: the shipped checkpoint of section 200004, the task its first event adds.
        QA.taskMan.AddTaskId(300376);
        controller.ReadGame("autoSave", out user, out env);
        Assert.Equal(new[] { 300118, 300376 }, env.curTaskIdList);
        // The autoSave slot is deleted so that no later test reads this test's checkpoint.
        controller.DeleteSave("autoSave");
    }

    [Fact]
    public void SaveInAChapterTwoRoomIsListedWithItsRoomChapterAndSection()
    {
        SceneManager.LoadScene("201");
        EngineLoop.Frame(1f / 30f);
        PlayerControl.instance = Make("Player").AddComponent<PlayerControl>();
        (controller.envInfo.curChapter, controller.envInfo.curSection) = (100003, 200011);
        controller.SaveGame("2");
        I18NManager.instance.ChangeLang("en");

        GameObject slot = Make("SaveAndReadItem");
        slot.SetActive(false);
        // Fill asks for each part the item needs, giving its type and parent. Each part gets an
        // Image. A Button also uses that Image as its target graphic, and an Image part is the
        // Image itself.
        SaveAndReadItem item = TestGame.Fill(slot.AddComponent<SaveAndReadItem>(), (type, parent) =>
        {
            GameObject go = Make(type.Name);
            go.transform.SetParent(parent);
            Image image = go.AddComponent<Image>();
            Component part = type == typeof(Image) ? image : go.AddComponent(type);
            if (part is Button button)
                button.targetGraphic = image;
            return part;
        });
        item.key = "2";
        // The three sprite lists share one two-entry list. Only their length matters here, not the
        // sprites.
        item.saveItemSpriteList = item.outlineSpriteList = item.trashCanSelectSpriteList = new List<Sprite> { null, null };
        // The key is set while the slot is still inactive, so Start already sees "2" when the
        // object is turned on.
        slot.SetActive(true);
        // Start gives the slot its save name, so the slot shows the save from the next frame.
        EngineLoop.Frame(1f / 30f);

        Assert.Equal("<color=#BABABA>Room title (201)</color>", item.saveNameText.text);
        Assert.Equal("<color=#BABABA>Chapter title (100003)  Section title (200011)</color>", item.saveChapterText.text);
        controller.DeleteSave("2");
    }

    [Fact]
    public void EventRunsOnceWhenItsPreTasksAreDoneAndNoPageIsOpen()
    {
        controller.eventTriggerController.Init();
        var events = new List<string>();
        QA.msgHub.Subscribe<CurEventMessage>(m => events.Add(m.curEventId));

        // Before task 300125 exists, A3's pre-tasks are not done, so half a second passes with no
        // event message.
        QA.eventTriggerCtrl.HandleEventWithId("A3");
        EngineLoop.RunUntil(() => false, 0.5f);
        Assert.Empty(events);

        QA.taskMan.AddTaskId(300125);
        // With the pre-task done but an interface page marked as showing, the event still does not
        // start.
        controller.interfaceUIManager.isShowingPage = true;
        QA.eventTriggerCtrl.HandleEventWithId("A3");
        EngineLoop.RunUntil(() => false, 0.5f);
        Assert.Empty(events);
        controller.interfaceUIManager.isShowingPage = false;
        // Closing the page lets the held event run on its own, without another HandleEventWithId
        // call. That run adds 390003 and ends with isInEvent false.
        Assert.True(EngineLoop.RunUntil(() => QA.taskMan.HasTaskId(390003), 5f));
        Assert.False(QA.eventTriggerCtrl.isInEvent);

        QA.eventTriggerCtrl.HandleEventWithId("A3");
        EngineLoop.RunUntil(() => false, 0.5f);
        // The list holds a single A3: the run after the page closed published it, and this third
        // call starts nothing more.
        Assert.Equal(new[] { "A3" }, events);
    }

    [Fact]
    public void ClickingAnObjectShowsItsTipThenTheLastMatchingFeedbackFinishesItsTask()
    {
        // The TEXT row has no condition, so the first click shows the tip and gives task 9101. The
        // TASK_FINISHED row needs 9101, so it matches only on a later click.
        ClickableObject desk = Article(899001,
            Feedback(ArticleFeedbackType.TEXT, "", "100001_common_37", 9101),
            Feedback(ArticleFeedbackType.TASK_FINISHED, "9101", "", 9102));
        string tip = I18NManager.instance.GetText("100001_common_37");

        desk.PointerClickDetailOperation();
        Assert.True(EngineLoop.RunUntil(() => controller.dialogUI.dialogText.text == tip, 5f));
        Assert.True(QA.taskMan.HasTaskId(9101));
        Assert.False(QA.taskMan.HasTaskId(9102));

        // With 9101 done, both rows match, and the later one is used, which finishes 9102.
        desk.PointerClickDetailOperation();
        Assert.True(QA.taskMan.HasTaskId(9102));
    }

    [Fact]
    public void DoorLoadsItsTargetRoomThroughTheLoadingScene()
    {
        // The shipped door of room 203 (OpenSpecialDoor's row) in section 200011: a SCENE feedback to room 210.
        controller.envInfo.curSection = 200011;
        controller.articleManager.Init();
        ClickableObject door = Make("Door").AddComponent<ClickableObject>();
        door.id = 800043;
        var loaded = new List<string>();
        UnityAction<UnityEngine.SceneManagement.Scene, LoadSceneMode> onLoaded = (scene, mode) => loaded.Add(scene.name);
        SceneManager.sceneLoaded += onLoaded;

        door.PointerClickDetailOperation();
        bool arrived = EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "210", 10f);
        // The handler is removed before the assertions, so a failure leaves no listener on the
        // static event for later tests.
        SceneManager.sceneLoaded -= onLoaded;

        Assert.True(arrived);
        // The click goes through LoadingScene before room 210, and the controller records the room
        // left, the target room and the door's id.
        Assert.Equal(new[] { "LoadingScene", "210" }, loaded);
        Assert.Equal("FlowRoomA", controller.fromRoomIdStr);
        Assert.Equal("210", controller.targetSceneName);
        Assert.Equal(800043, controller.doorArticleId);
        Assert.NotNull(Camera.main);
    }
}
