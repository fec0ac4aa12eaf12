using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootReachesTheTitlePageAndNewGameStartsThePrologueWhereThePlayerWalks()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game-tests-boot-").FullName);
        var exceptions = new List<string>();
        Application.logMessageReceived += (condition, stack, type) =>
        {
            if (type == LogType.Exception)
                exceptions.Add(condition);
        };
        Application.systemLanguage = SystemLanguage.ChineseTraditional;

        GameScenes.Register();
        GameScenes.LoadFirstScene();
        Assert.True(EngineLoop.RunUntil(() => GameScenes.TitlePage() != null, 60f));
        Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
        Assert.Equal("tw", I18NManager.instance.curLanguage.Name);
        Assert.True(GameController.manager.initDataFinish);

        var events = new List<string>();
        QA.msgHub.Subscribe<CurEventMessage>(m => events.Add(m.curEventId));
        GameObject newGame = GameScenes.NewGameButton(GameScenes.TitlePage()).gameObject;
        var pointer = new PointerEventData(EventSystem.current);
        ExecuteEvents.Execute(newGame, pointer, ExecuteEvents.pointerEnterHandler);
        ExecuteEvents.Execute(newGame, pointer, ExecuteEvents.pointerClickHandler);

        Assert.True(EngineLoop.RunUntil(() => events.Count > 0, 30f));
        Assert.Equal("001", SceneManager.GetActiveScene().name);
        Assert.Equal("A0", events[0]);
        Assert.True(SoundManager.instance.IsEffectPlaying("Music/0 Prologue/Water droplet")); // room 001's ambience
        Assert.Equal(200003, GameController.manager.envInfo.curSection);

        // Once the first dialog is clicked through, a walking key held for a second moves the player.
        Assert.True(TestGame.ReadDialogsUntil(() => PlayerControl.instance.CanControlMove, 60f));
        Vector3 start = PlayerControl.instance.transform.position;
        Input.SetKey(KeyCode.D, true);
        EngineLoop.RunUntil(() => false, 1f);
        Input.SetKey(KeyCode.D, false);
        Assert.InRange(PlayerControl.instance.transform.position.x - start.x, 1f, 3f);
        Assert.Empty(exceptions);
    }
}
