/*
 * Drives the booted game through the engine loop, one scenario per test: each boots, plays on with
 * simulated keys, clicks, tasks or calls, then asserts on scenes, tasks, sounds, saves or the
 * player's position. EngineLoop.RunUntil advances frames until a condition holds or a time limit
 * runs out, and returns whether the condition held. Most tests wrap their work in a Faults scope
 * and assert it empty at the end; the first instead collects logged exceptions itself. Dispose
 * destroys the booted game after each test, because the game's singletons would otherwise carry
 * into the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : IDisposable
{
    // The booted game goes with the test, so no later test meets its player.
    public void Dispose() => TestGame.DestroyAll();

    [Fact]
    public void BootReachesTheTitlePageAndNewGameStartsThePrologueWhereThePlayerWalks()
    {
        // A fresh temporary folder as the persistent data path, so this boot finds no earlier
        // saves.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game-tests-boot-").FullName);
        var exceptions = new List<string>();
        // Only exceptions are collected; warnings and errors logged during the run do not fail the
        // test.
        Application.logMessageReceived += (condition, stack, type) =>
        {
            if (type == LogType.Exception)
                exceptions.Add(condition);
        };
        // The system language decides the starting language: ChineseTraditional must come out as
        // "tw" below.
        Application.systemLanguage = SystemLanguage.ChineseTraditional;

        GameScenes.Register();
        GameScenes.LoadFirstScene();
        // Boot is loading-heavy, so the title page gets up to 60 s of game time to appear.
        Assert.True(EngineLoop.RunUntil(() => GameScenes.TitlePage() != null, 60f));
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
        Assert.Equal("tw", I18NManager.instance.curLanguage.Name);
        Assert.True(GameController.manager.initDataFinish);

        var events = new List<string>();
        // Subscribed before the click, so the first event the new game raises is caught.
        QA.msgHub.Subscribe<CurEventMessage>(m => events.Add(m.curEventId));
        GameObject newGame = GameScenes.NewGameButton(GameScenes.TitlePage()).gameObject;
        var pointer = new PointerEventData(EventSystem.current);
        // The pointer enters before it clicks, as a real mouse would.
        ExecuteEvents.Execute(newGame, pointer, ExecuteEvents.pointerEnterHandler);
        ExecuteEvents.Execute(newGame, pointer, ExecuteEvents.pointerClickHandler);

        // A first event means the new game has started.
        Assert.True(EngineLoop.RunUntil(() => events.Count > 0, 30f));
        Assert.Equal("001", SceneManager.GetActiveScene().name);
        Assert.Equal("A0", events[0]);
        Assert.True(SoundManager.instance.IsEffectPlaying("Music/0 Prologue/Water droplet")); // room 001's ambience
        Assert.Equal(200003, GameController.manager.envInfo.curSection);

        // Once the first dialog is clicked through, a walking key held for a second moves the player.
        Assert.True(TestGame.ReadDialogsUntil(() => PlayerControl.instance.CanControlMove, 60f));
        Vector3 start = PlayerControl.instance.transform.position;
        Input.SetKey(KeyCode.D, true);
        // The condition is never true, so this runs the full second of frames with D held.
        EngineLoop.RunUntil(() => false, 1f);
        Input.SetKey(KeyCode.D, false);
        // One second of walking right must move the player between 1 and 3 units along x.
        Assert.InRange(PlayerControl.instance.transform.position.x - start.x, 1f, 3f);
        Assert.Empty(exceptions);
    }

    /// <summary>
    /// A bare click with a fresh pointer and no enter event first.
    /// </summary>
    private static void Click(UnityEngine.UI.Button button) => ExecuteEvents.Execute(button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);

    [Fact]
    public void SkippingThePrologueChaseRunsA16IntoTheMountainWhereTheTinnitusFadesOut()
    {
        TestGame.BootNewGame();
        TestGame.PlayToFirstTask();
        using var faults = new Faults();
        TempScript.SkipCanvas skip = TestGame.SkipCanvas(TempScript.SkipCanvas.SkipType.Chase);
        // One 30 fps frame before each click, so the skip canvas, and then the alert it opens,
        // exists before it is clicked.
        EngineLoop.Frame(1f / 30f);
        Click(skip.button);
        EngineLoop.Frame(1f / 30f);
        // Confirms the alert that the skip button opens.
        Click(GameController.manager.infoAlertUI.confirmBtn);
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Mountain", 5f));
        // Both tasks are present once the skip has run to the mountain.
        Assert.True(QA.taskMan.HasTaskId(10010) && QA.taskMan.HasTaskId(10011));
        EngineLoop.RunUntil(() => false, 11f); // the fade takes 10 s, longer than the clip plays
        Assert.Empty(faults);
    }

    [Fact]
    public void OnceTheShipModelIsBuiltItsPartFliesToThePlayerThroughThePooledIcon()
    {
        TestGame.BootNewGame();
        Assert.True(TestGame.ReadDialogsUntil(() => QA.taskMan.HasTaskId(390000) && PlayerControl.instance.CanControlMove, 60f));
        using var faults = new Faults();
        // The ship model must exist before task 300198 is added.
        new GameObject("ShipModel").AddComponent<ShipModelObject>().id = 800148;
        EngineLoop.Frame(1f / 30f);
        QA.taskMan.AddTaskId(300198);
        // Three seconds for the part icon to fly to the player and the drag to finish.
        EngineLoop.RunUntil(() => false, 3f);
        Assert.True(DataUtil.HasTool(1200049) && !QA.dragMan.isDragging);
        Assert.Empty(faults);
    }

    [Fact]
    public void TheFoxAppearsBesideThePlayerAndVanishesEvenWhereTheCameraHasNoVolumetricFog()
    {
        TestGame.BootNewGame();
        TestGame.PlayToFirstTask();
        using var faults = new Faults();
        new GameObject("Light"); // the scene objects the fox's show darkens
        new GameObject("Volume").AddComponent<UnityEngine.Rendering.PostProcessing.PostProcessVolume>();
        // Removes the camera's VolumetricFog, so the fox's show and hide must cope without it.
        UnityEngine.Object.DestroyImmediate(CameraManager.instance.mainCamera.GetComponent<VolumetricFog>());
        bool shown = false, hidden = false;
        Fox.instance.Show(PlayerControl.instance.transform.position + Vector3.right * 3f, 1f, -1, () => shown = true);
        Assert.True(EngineLoop.RunUntil(() => shown, 10f));
        Assert.True(Fox.instance.runtimeSkeletonAnimation.gameObject.activeSelf);
        Fox.instance.Hide(() => hidden = true);
        Assert.True(EngineLoop.RunUntil(() => hidden, 10f));
        bool shownAgain = false;
        // The async show is started without awaiting it; the loop below drives it until the flag
        // is set.
        Func<Cysharp.Threading.Tasks.UniTask> showAgain = async () => { await Fox.instance.AsyncShow(PlayerControl.instance.transform.position); shownAgain = true; };
        showAgain();
        Assert.True(EngineLoop.RunUntil(() => shownAgain, 10f));
        Assert.Empty(faults);
    }

    [Fact]
    public void TheCreditsEndInTheTitleSceneWithTheFinishedGameSaved()
    {
        // A first completion: a save folder of its own, whose settings have not finished the game.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game-tests-credits-").FullName);
        TestGame.BootNewGame();
        using var faults = new Faults();
        // Set before the song, so the credits run with the ordinary ending's kill type.
        QA.plotBranchMan.info.killType = KillType.Commonly; // as the ordinary ending leaves it
        GameUI.instance.endingSong.Show();
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "StartScene", 60f));
        // Reads the saved settings back from disk to check the finished flag.
        Assert.True(new DataStorageManager().ParseInfo<SettingInfo>("Setting.es3", "settingInfo").isFinishGame);
        Assert.Empty(faults);
    }

    [Fact]
    public void ThePlayerWalksUpToAnObjectInRoom001AndPressingEShowsItsText()
    {
        using var faults = new Faults();
        TestGame.BootNewGame();
        TestGame.PlayToFirstTask();
        Vector3 start = PlayerControl.instance.transform.position;
        GameObject pupu = new GameObject("PuPu");
        pupu.transform.position = start + new Vector3(4f, 0f, 0f);
        pupu.AddComponent<BoxCollider>();
        ClickableObject clickable = pupu.AddComponent<ClickableObject>();
        (clickable.id, clickable.clickPosGo) = (800229, new GameObject("ClickPos"));
        clickable.clickPosGo.transform.SetParent(pupu.transform, false);

        Input.SetKey(KeyCode.D, true);
        // D stays held only until the player touches the object, or for at most 3 s.
        bool reached = EngineLoop.RunUntil(() => PlayerControl.instance.contactObjList.Count > 0, 3f);
        Input.SetKey(KeyCode.D, false);
        Assert.True(reached);
        Input.SetKey(KeyCode.E, true);
        EngineLoop.Frame(1f / 30f);
        Input.SetKey(KeyCode.E, false);
        string text = I18NManager.instance.GetText("feedback_800229");
        // The dialog must show the localised text of the object's feedback key.
        Assert.True(EngineLoop.RunUntil(() => GameController.manager.dialogUI.dialogText.text == text, 5f));
        Assert.Empty(faults);
    }
}
