/*
 * Sets up a GameController from the local prefab, with newly made resource, pool, language and
 * sound singletons and a GameUI under its normal UI manager. Tests cover tool pickup and use,
 * notebook unlocks, plot-branch saving and endings, an NPC's visibility window, and audio volumes.
 * Objects the fixture creates are tracked in made and destroyed newest first in Dispose. Dispose
 * also removes the notebook rows one test adds to the shared data table. xUnit builds a new
 * instance for each test, so every test starts from this setup.
 */
using System;
using System.Collections.Generic;
using NoteBook;
using PelmeVio.Container;
using PelmeVio.DataClass;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Tools, notebook, plot branches and audio on a GameController as the example's prefab makes it.
public class CoreSystemTests : IDisposable
{
    /// <summary>
    /// Every injected row uses this text id, so shown names can be compared with its localised
    /// text.
    /// </summary>
    private const string Title = "100001_common_37";
    /// <summary>
    /// Every object made through Make or instantiated here is listed, so Dispose can destroy it.
    /// </summary>
    private readonly List<GameObject> made = new List<GameObject>();
    private readonly GameController controller;
    private readonly SoundManager sound;
    private readonly GameUI gameUI;

    public CoreSystemTests()
    {
        GameScenes.Register();
        // A booted game's player and fox would act in these frames.
        Kill(PlayerControl.instance);
        Kill(Fox.instance);
        // Binary data is loaded before the managers that read it are created.
        BinaryDataManager.Instance.InitData();
        // Fresh destroys the live instance's object and makes a new component of that type.
        Fresh<ResourceManager>(ResourceManager.instance);
        Fresh<ObjectPool>(ObjectPool.instance);
        Fresh<I18NManager>(I18NManager.instance).Init();
        sound = Fresh<SoundManager>(SoundManager.instance);
        // The new sound manager gets its music source here.
        sound.musicAudio = sound.gameObject.AddComponent<AudioSource>();
        // Any running controller and GameUI are destroyed before the prefab copy is made.
        Kill(GameController.manager);
        Kill(GameUI.instance);
        controller = Object.Instantiate(Resources.Load<GameObject>("Prefab/Local/GameController")).GetComponent<GameController>();
        made.Add(controller.gameObject);
        // Empty environment and user data stand in for a new game.
        controller.envInfo = new EnvironmentInfo();
        controller.userInfo = new UserInfo();
        EngineLoop.Frame(1f / 30f); // Start reads the settings.
        // GameUI is made under the normal UI manager, so it is destroyed with the controller.
        gameUI = Object.Instantiate(Resources.Load<GameObject>("Prefab/Pages/NormalUI/GameUI"), controller.normalUIManager.transform).GetComponent<GameUI>();
    }

    public void Dispose()
    {
        // The notebook table is a shared singleton, so rows 9101 and 9102 are removed here to keep
        // them from reaching later tests.
        var rows = BinaryDataManager.Instance.GetTable<NotebookContainer>().dataDic;
        rows.Remove(9101);
        rows.Remove(9102);
        // Newest objects are destroyed first.
        for (int i = made.Count - 1; i >= 0; i--)
            Object.DestroyImmediate(made[i]);
    }

    private static void Kill(Component live)
    {
        // Unity's null check also skips components whose object is already destroyed.
        if (live != null)
            Object.DestroyImmediate(live.gameObject);
    }

    private T Fresh<T>(T live) where T : Component
    {
        Kill(live);
        return Make<T>();
    }

    private T Make<T>(bool active = true) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        // The object is deactivated before AddComponent, so Awake is held back until something
        // activates it.
        go.SetActive(active);
        made.Add(go);
        return go.AddComponent<T>();
    }

    [Fact]
    public void PickedUpToolIsShownAndUsedUpWhenDroppedOnAnObjectThatTakesIt()
    {
        // The tool carries article base id 800901; the lamp is marked for repeat use.
        var tool = new ToolInfo { id = 1200901, titleId = Title, articleBaseId = 800901 };
        var lamp = new ToolInfo { id = 1200902, titleId = Title, repeatUse = true };
        QA.toolMan.toolInfoDict[tool.id] = tool;
        QA.toolMan.toolInfoDict[lamp.id] = lamp;
        // Article 800900 accepts both tools.
        QA.articleMan.articleBaseInfoDict[800900] = new ArticleBaseInfo { id = 800900, title = Title, interactionProps = new List<int> { tool.id, lamp.id } };
        int refreshes = 0;
        QA.msgHub.Subscribe<RefreshToolMessage>(m => refreshes++);

        // Adding the tool twice keeps a single entry. Three adds publish only two refresh
        // messages, so the duplicate add sends none.
        DataUtil.AddTool(tool.id);
        DataUtil.AddTool(tool.id);
        DataUtil.AddTool(lamp.id);
        Assert.Equal(new[] { tool.id, lamp.id }, controller.userInfo.toolIdList);
        Assert.Equal(2, refreshes);
        // The new-tool banner shows the localised title and hides within 10 s.
        Assert.True(EngineLoop.RunUntil(() => !gameUI.newToolUI.gameObject.activeSelf, 10f));
        Assert.Equal(I18NManager.instance.GetText(Title), gameUI.newToolUI.nameText.text);

        ICCardSlot slot = Make<ICCardSlot>();
        slot.id = 800900;
        int inserted = 0;
        slot.SetContent(() => inserted++);
        // Tool 1200903 is not in the article's list and is refused. The lamp and the tool are each
        // accepted, so inserted reaches 2. Only the lamp stays in the backpack, and the tool's
        // 800901 is recorded as used.
        slot.PointerUpOperation(new ToolInfo { id = 1200903 });
        slot.PointerUpOperation(lamp);
        slot.PointerUpOperation(tool);

        Assert.Equal(2, inserted);
        Assert.Equal(new[] { lamp.id }, controller.userInfo.toolIdList);
        Assert.Equal(new List<int> { 800901 }, controller.envInfo.roomObjectInfoDict[800900].usedInfoList);

        // A drag out of the backpack hides the dragged item's icon only; the items rebuilt after it show theirs.
        gameUI.toolUI.Show();
        ToolItem item = gameUI.toolUI.toolItemList[0];
        ExecuteEvents.Execute(item.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.beginDragHandler);
        Assert.False(item.showImage.gameObject.activeSelf);
        ExecuteEvents.Execute(item.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.endDragHandler);
        // Adding the tool rebuilds the items, and every rebuilt item shows its icon.
        DataUtil.AddTool(tool.id);
        Assert.All(gameUI.toolUI.toolItemList, i => Assert.True(i.showImage.gameObject.activeSelf));
    }

    [Fact]
    public void FinishedTasksOpenAndCompleteNotesAndUnlockStoryAndCharacterEntries()
    {
        var rows = BinaryDataManager.Instance.GetTable<NotebookContainer>().dataDic;
        // Note 9101 opens on 9001, completes on 9002 and leads on to 9102; note 9102 completes on
        // 9003.
        rows[9101] = new Notebook { id = 9101, title = Title, startTaskId = "9001", endTaskId = "9002", nextNotebookId = "9102" };
        rows[9102] = new Notebook { id = 9102, title = Title, endTaskId = "9003" };
        // Init runs after the rows are injected so it reads them.
        controller.notebookManager.Init();
        // A story entry and a character entry also start on task 9001.
        controller.notebookManager.storyInfoDict[9201] = new StoryInfo { id = 9201, startTaskId = 9001 };
        controller.notebookManager.characterInfoDict[9301] = new RoleInfo { id = 9301, startTaskId = 9001 };
        // The banner waits until the player can move and the fox is hidden.
        PlayerControl player = Make<PlayerControl>(false);
        // Both objects are made inactive and registered as the instances the banner checks.
        player.playerAnimControl = player.gameObject.AddComponent<PlayerAnimControl>();
        PlayerControl.instance = player;
        Fox fox = Make<Fox>(false);
        fox.runtimeSkeletonAnimation = fox.gameObject.AddComponent<Spine.Unity.SkeletonAnimation>();
        Fox.instance = fox;
        UserInfo user = controller.userInfo;

        // Task 9001 opens note 9101 incomplete and unlocks both entries.
        QA.taskMan.AddTaskId(9001);
        Assert.Equal(new[] { 9101 }, user.noteDict.Keys);
        Assert.True(!user.noteDict[9101].isCompleted && user.storyDict.ContainsKey(9201) && user.characterDict.ContainsKey(9301));

        // Task 9002 completes 9101 and opens 9102; task 9003 completes 9102.
        QA.taskMan.AddTaskId(9002);
        Assert.True(user.noteDict[9101].isCompleted);
        Assert.Equal(new[] { 9101, 9102 }, user.noteDict.Keys);
        QA.taskMan.AddTaskId(9003);
        Assert.True(user.noteDict[9102].isCompleted);

        string text = I18NManager.instance.GetText(Title);
        // The banner shows the title text, then hides, each within 10 s.
        Assert.True(EngineLoop.RunUntil(() => gameUI.taskUI.descText.text == text, 10f));
        Assert.True(EngineLoop.RunUntil(() => !gameUI.taskUI.gameObject.activeSelf, 10f));
    }

    [Fact]
    public void ChoicesAreKeptInTheSavedBranchAndDecideTheEnding()
    {
        // The saved branch JSON is read by Init into info.
        controller.userInfo.midMsgDict["plotBranch"] =
            "{\"plotBranchInfo\":{\"isConfess\":true,\"isRealDrug\":true,\"isCopyCard\":false,\"isGoodAndEvil\":true,\"isKill\":1}}";
        QA.plotBranchMan.Init();
        PlotBranchInfo info = QA.plotBranchMan.info;
        Assert.True(info.isConfess && info.isRealDrug && !info.isCopyCard);

        SelectionConfirmUI choice = controller.selectionConfirmUI;
        RetroactiveIsCard card = Make<RetroactiveIsCard>();
        card.newCard = Make<Transform>().gameObject;
        card.oldCard = Make<Transform>(false).gameObject;

        // Clicking the card opens the choice. After one frame, the first option under prefabParent
        // is clicked; it sets isCopyCard and shows the old card.
        card.PointerClickDetailOperation();
        EngineLoop.Frame(1f / 30f);
        GameObject copy = choice.prefabParent.GetChild(0).gameObject;
        ExecuteEvents.Execute(copy, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);

        Assert.True(card.isClick && info.isCopyCard && card.oldCard.activeSelf && !choice.gameObject.activeSelf);
        Func<bool, bool, KillType> ending = QA.plotBranchMan.GetEnding;
        // With isKill 1, both (false, false) and (true, true) give Fail.
        Assert.Equal(KillType.Fail, ending(false, false));
        // After ParseMidMsg, the saved "plotBranch" string holds the new choice.
        controller.userInfo.ParseMidMsg();
        Assert.Contains("\"isCopyCard\":true", controller.userInfo.midMsgDict["plotBranch"]);

        // The fox route also weighs good/evil and, after a judge kill, the kill choice.
        Assert.Equal(KillType.Fail, ending(true, true));
        // Cases traced below: with isKill 2, (true, true) gives Commonly; clearing isConfess turns
        // (false, false) into Commonly; with all four flags false, both false-first pairs give
        // Success. (true, true) stays Commonly at isKill 2 and becomes Success at isKill 3.
        info.isKill = 2;
        Assert.Equal(KillType.Commonly, ending(true, true));
        info.isConfess = false;
        Assert.Equal(KillType.Commonly, ending(false, false));
        info.isRealDrug = info.isCopyCard = info.isGoodAndEvil = false;
        Assert.Equal(KillType.Success, ending(false, false));
        Assert.Equal(KillType.Success, ending(false, true));
        Assert.Equal(KillType.Commonly, ending(true, true));
        info.isKill = 3;
        Assert.Equal(KillType.Success, ending(true, true));
    }

    [Fact]
    public void MomFollowsOnlyInsideHerWindowOfTheDay()
    {
        // Both tables are initialised before B4's finish task is read.
        controller.npcManager.Init();
        controller.eventTriggerController.Init();
        (controller.envInfo.curChapter, controller.envInfo.curSection) = (100002, 200001);
        // In chapter 100002, section 200001, mom is hidden until B4's task is held. Moving to
        // section 200005 hides her again, and so does task 300137 back in 200001.
        Assert.False(QA.npcMan.ShouldShow("mom"));
        QA.taskMan.AddTaskId(controller.eventTriggerController.eventDict["B4"].finishTaskId); // she comes out of the kitchen
        Assert.True(QA.npcMan.ShouldShow("mom"));
        controller.envInfo.curSection = 200005;
        Assert.False(QA.npcMan.ShouldShow("mom"));
        controller.envInfo.curSection = 200001;
        QA.taskMan.AddTaskId(300137); // breakfast eaten
        Assert.False(QA.npcMan.ShouldShow("mom"));
    }

    [Fact]
    public void MusicAndEffectsPlayFadeAndStopAtTheSettingsVolumes()
    {
        // Clips are registered under asset paths with lengths of 20 s, 0.5 s and 1 s.
        foreach (var (name, length) in new[] { ("Theme", 20f), ("Knock", 0.5f), ("Rain", 1f) })
            EngineLoop.RegisterAsset("Music/Test/" + name, () => new AudioClip { name = name, length = length });
        const string knock = "Music/Test/Knock", rain = "Music/Test/Rain";
        controller.settingInfo.musicVolume = 0.5f;
        controller.settingInfo.effectVolume = 0.8f;
        // saved is the environment's music record, checked later for what the sound manager
        // stores.
        EnvironmentMusicInfo saved = controller.envInfo.musicInfo;

        // The source plays at the requested volume times the music setting: 0.6 × 0.5 = 0.3.
        sound.PlayMusic("Music/Test/Theme", 0.6f);
        Assert.True(sound.musicAudio.isPlaying && sound.musicAudio.volume == 0.6f * 0.5f);
        Assert.Equal("Music/Test/Theme", saved.backgroundMusic);
        bool faded = false;
        // A 1 s fade from 0.3 to 0.2 × 0.5 = 0.1 is checked halfway, between 0.11 and 0.29. It
        // ends at 0.1, and the unscaled 0.2 is what gets saved.
        sound.ChangeMusicVolume(0.2f, 1f, () => faded = true);
        EngineLoop.RunUntil(() => false, 0.5f);
        Assert.InRange(sound.musicAudio.volume, 0.11f, 0.29f);
        Assert.True(EngineLoop.RunUntil(() => faded, 2f));
        Assert.Equal(0.1f, sound.musicAudio.volume, 4);
        Assert.Equal(0.2f, saved.backgroundFadeVolume);

        // Effects are scaled by 0.8: the knock plays at 1 × 0.8 and the looping rain at 0.5 × 0.8
        // = 0.4.
        sound.PlayEffect(knock);
        sound.PlayEffect(rain, true, 0.5f);
        AudioSource rainSource = sound.effectAudioSourceDict[rain].audioSource;
        Assert.Equal(0.8f, sound.effectAudioSourceDict[knock].audioSource.volume, 4);
        Assert.Equal(0.4f, rainSource.volume, 4);
        bool knockFaded = false;
        sound.ChangeEffectVolume(knock, 0f, 1f, () => knockFaded = true); // the fade outlasts the clip
        // The 0.5 s knock stops within 2 s, and its fade callback still arrives afterwards.
        Assert.True(EngineLoop.RunUntil(() => !sound.IsEffectPlaying(knock), 2f));
        Assert.True(EngineLoop.RunUntil(() => knockFaded, 2f));
        Assert.True(rainSource.isPlaying && sound.IsEffectPlaying(rain));
        // Stopping the rain also deactivates its source object.
        sound.StopEffect(rain);
        Assert.False(rainSource.isPlaying || rainSource.gameObject.activeSelf || sound.IsEffectPlaying(rain));

        // Registering the loop records it by name in the saved effect list; unregistering empties
        // that list.
        sound.RegisterLoopEffect(rain, true, "", 0.5f);
        Assert.Equal(rain, saved.effectInfoList[0].name);
        sound.UnRegisterLoopEffect(rain);
        Assert.Empty(saved.effectInfoList);
    }
}
