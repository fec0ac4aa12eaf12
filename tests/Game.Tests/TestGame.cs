using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps one scene graph and one frame loop per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

internal static class TestGame
{
    [ModuleInitializer]
    internal static void UseTempSaveFolder()
    {
        // A new folder each run, so no save of an earlier run is read.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game-tests-").FullName);
    }

    /// <summary>A GameController as its prefab makes it, with a fresh new-game environment.</summary>
    public static GameController NewController()
    {
        // The singleton keeps the first live instance, such as one left by a booted game.
        if (GameController.manager != null)
            UnityEngine.Object.DestroyImmediate(GameController.manager.gameObject);
        GameController controller = new GameObject("GameController").AddComponent<GameController>();
        controller.envInfo = new EnvironmentInfo();
        controller.userInfo = new UserInfo();
        return controller;
    }

    /// <summary>Boots the example from its first scene and starts a new game, up to room 001 with the HUD.</summary>
    public static void BootNewGame()
    {
        UnityEngine.Random.InitState(0);
        ToolUI.selectedItem = ToolUI.preSelectedItem = null; // statics as a new process has them, not an earlier test's tool
        if (GameController.manager != null)
            UnityEngine.Object.DestroyImmediate(GameController.manager.gameObject);
        GameScenes.Register();
        GameScenes.LoadFirstScene();
        Assert.True(EngineLoop.RunUntil(() => GameScenes.TitlePage() != null, 60f));
        ExecuteEvents.Execute(GameScenes.NewGameButton(GameScenes.TitlePage()).gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "001" && GameUI.instance != null, 30f));
    }

    /// <summary>Runs frames until done, clicking Next on each dialog line as the player does.</summary>
    public static bool ReadDialogsUntil(Func<bool> done, float maxSeconds)
    {
        DialogUI dialog = GameController.manager.dialogUI;
        return EngineLoop.RunUntil(() =>
        {
            if (dialog.gameObject.activeInHierarchy && dialog.nextBtn.IsInteractable())
                ExecuteEvents.Execute(dialog.nextBtn.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            return done();
        }, maxSeconds);
    }

    /// <summary>Reads the first dialog up to task 390000, then clicks the tip page after it away, as the player does.</summary>
    public static void PlayToFirstTask()
    {
        Assert.True(ReadDialogsUntil(() => GameController.manager.envInfo.curTaskIdList.Contains(390000) && PlayerControl.instance.CanControlMove, 60f));
        EngineLoop.RunUntil(() => false, 1.5f);
        Input.SetKey(KeyCode.Mouse0, true);
        EngineLoop.Frame(1f / 30f);
        Input.SetKey(KeyCode.Mouse0, false);
    }

    /// <summary>The skip button that EventObjectCollection puts on a chase or theft event's prefab.</summary>
    public static TempScript.SkipCanvas SkipCanvas(TempScript.SkipCanvas.SkipType type)
    {
        var skip = new GameObject("SkipCanvas(Clone)").AddComponent<TempScript.SkipCanvas>();
        (skip.skipType, skip.canvas, skip.button) = (type, skip.gameObject.AddComponent<Canvas>(), new GameObject("Button").AddComponent<Button>());
        skip.button.transform.SetParent(skip.transform, false);
        return skip;
    }

    /// <summary>Destroys every root object, the booted game too, so a later boot starts from nothing.</summary>
    public static void DestroyAll()
    {
        foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
            UnityEngine.Object.DestroyImmediate(root.gameObject);
    }

    /// <summary>The component's unset object fields as a saved prefab has them: a child each from make (an Image's object for a GameObject), filled in turn.</summary>
    public static T Fill<T>(T c, Func<Type, Transform, Component> make) where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            if (!(f.GetValue(c) is UnityEngine.Object o && o != null) && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)))
            {
                Component child = Fill(make(f.FieldType == typeof(GameObject) ? typeof(Image) : f.FieldType, c.transform), make);
                f.SetValue(c, f.FieldType == typeof(GameObject) ? child.gameObject : child);
            }
        return c;
    }
}

/// <summary>The exceptions and missing text keys ("Error Key") logged while it lives.</summary>
internal sealed class Faults : System.Collections.Generic.List<string>, IDisposable
{
    public Faults() => Application.logMessageReceived += Log;

    public void Dispose() => Application.logMessageReceived -= Log;

    private void Log(string text, string stack, LogType type)
    {
        if (type == LogType.Exception || text.StartsWith("Error Key"))
            Add(text);
    }
}
