using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class ContinueTests : IDisposable
{
    // The booted game goes with the test, so no later test meets its player.
    public void Dispose() => TestGame.DestroyAll();

    [Fact]
    public void ContinueRestoresTheSavedTasksPlayerAndRingingIcon()
    {
        TestGame.BootNewGame();
        // The prologue's first event rings the clock, then its dialog gives the first task.
        Assert.True(TestGame.ReadDialogsUntil(() => GameController.manager.envInfo.curTaskIdList.Contains(390000) && PlayerControl.instance.gameObject.activeSelf, 120f));
        GameController.manager.SaveGame("autoSave"); // as a checkpoint task does (TaskManager.AddTaskId)
        Vector3 position = PlayerControl.instance.transform.position;
        List<int> tasks = GameController.manager.envInfo.curTaskIdList.ToList();

        TestGame.DestroyAll();
        GameScenes.Register();
        GameScenes.LoadFirstScene();
        Assert.True(EngineLoop.RunUntil(() => GameScenes.TitlePage() != null, 60f));
        StartGameButton continueButton = GameScenes.TitlePage().startGameBtnList.Find(b => b.type == StartGameButtonType.CONTINUE);
        ExecuteEvents.Execute(continueButton.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "001" && PlayerControl.instance != null
            && PlayerControl.instance.initFinish && !GameController.manager.sceneLoadingUI.isInLoading, 30f));
        EngineLoop.RunUntil(() => false, 1f); // the icons come back 0.1 s after the scene

        Assert.Equal(tasks, GameController.manager.envInfo.curTaskIdList);
        Assert.True(PlayerControl.instance.transform.position == position, PlayerControl.instance.transform.position + " != " + position);
        Assert.Equal("RingingClock", Assert.Single(QA.showIconMan.iconList).targetObj.name);
        Assert.Single(GameController.manager.envInfo.showIconInfoList);
    }
}
