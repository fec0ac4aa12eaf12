using System;
using GamePlay.StealWatch;
using Spine.Unity;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// The watch theft of chapter one's day 5, played in a booted game on the shipped events.
public class StealWatchTests : IDisposable
{
    // The booted game goes with the test, so no later test meets its player.
    public void Dispose() => TestGame.DestroyAll();

    private static GameObject At(string name, float x, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.position = new Vector3(x, 0.5f, 0f);
        return go;
    }

    // An object that only holds a hidden child, as the kitchen's event props do.
    private static GameObject HiddenChild(string name, float x, params Type[] components)
    {
        GameObject child = At(name + "Child", x, At(name, x).transform);
        foreach (Type t in components)
            child.AddComponent(t);
        child.SetActive(false);
        return child;
    }

    private static SkeletonAnimation Skeleton(string name, Transform parent) => GameScenes.Skeleton(name, parent).GetComponent<SkeletonAnimation>();

    [Fact]
    public void AfterF10HidesTheWatchASuccessfulTheftRunsF13ToItsEnd()
    {
        // The icons the theft shows over mom and the watch, prefabs as the ringing clock's.
        foreach (string icon in new[] { "Knife", "Watch", "Eye" })
            EngineLoop.RegisterAsset("ShowIconItem/" + icon, () =>
            {
                ShowIconItem item = Skeleton(icon, null).gameObject.AddComponent<ShowIconItem>();
                item.textureList = new System.Collections.Generic.List<Texture> { new Texture2D(64, 64), new Texture2D(64, 64) };
                return item.gameObject;
            });
        TestGame.BootNewGame();
        Assert.True(TestGame.ReadDialogsUntil(() => QA.taskMan.HasTaskId(390000) && PlayerControl.instance.CanControlMove, 60f));
        GameController gc = GameController.manager;
        (gc.envInfo.curChapter, gc.envInfo.curSection) = (100002, 200006);
        QA.taskMan.AddTaskId(390500);

        // The kitchen: the watch on the wall at x = -6, ZCY sneaking left from x = 0 past it.
        GameObject watch = At("ZhuCY_cf_tieTu1_shouBiao", -6f);
        HiddenChild("EventStealWatchPotato", 50f);
        HiddenChild("EventStealWatchMomWatch", -6f, typeof(EventStealWatchMomWatch));
        HiddenChild("EventStealWatchMilk", 50f);
        GameObject mom = HiddenChild("EventStealWatchZCH", 8f, typeof(EventStealWatchZCH));
        EventStealWatchZCH zch = mom.GetComponent<EventStealWatchZCH>();
        (zch.cookAnim, zch.standAnim, zch.watchAnim) = (Skeleton("Cook", mom.transform), Skeleton("Stand", mom.transform), Skeleton("Watch", mom.transform));
        zch.cookPosObj = At("ZCHCookPos", 8f);
        zch.eyePOsObj = At("ZCHEyePos", 8f);
        foreach (string name in new[] { "WatchPos", "EventStealWatchCameraPos", "EventStealWatchZCYBackMovePos" })
            At(name, -2f);
        At("EventStealWatchZCYBirthPlace", 0f);
        At("EventStealWatchZCYDes", -20f);
        Skeleton("BackMove", At("EventStealWatchZCYBackMove", -6f).transform).gameObject.SetActive(false);
        GameObject sneak = At("EventStealWatchZCY", 0f);
        sneak.SetActive(false);
        EventStealWatchZCY zcy = sneak.AddComponent<EventStealWatchZCY>();
        (zcy.navMeshAgent, zcy.footStepObj) = (sneak.AddComponent<NavMeshAgent>(), At("FootStep", 0f, sneak.transform));
        (zcy.stealAnimation, zcy.backAnimation) = (Skeleton("Steal", sneak.transform), Skeleton("Back", sneak.transform));
        zcy.backAnimation.gameObject.SetActive(false);
        sneak.SetActive(true);
        TestGame.SkipCanvas(TempScript.SkipCanvas.SkipType.Steal);
        EngineLoop.Frame(1f / 30f);

        using var faults = new Faults();
        QA.eventTriggerCtrl.HandleEventWithId("F10");
        Assert.True(TestGame.ReadDialogsUntil(() => zch.isStart, 10f));
        Assert.False(watch.activeSelf);

        // ZCY sneaks up to the watch while mom cooks.
        Input.SetKey(KeyCode.A, true);
        bool reached = EngineLoop.RunUntil(() => QA.eventTriggerCtrl.isInEvent, 4f);
        Input.SetKey(KeyCode.A, false);
        Assert.True(reached);
        Assert.True(EngineLoop.RunUntil(() => QA.taskMan.HasTaskId(390511), 20f));
        Assert.True(EngineLoop.RunUntil(() => gc.steamAchi.GetAchievement("Goldeneye"), 5f));
        Assert.False(QA.eventTriggerCtrl.isInEvent);
        // F13 ends by taking ZCY back to 102 through the loading scene.
        Assert.True(EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "102", 10f));
        Assert.Empty(faults);
    }
}
