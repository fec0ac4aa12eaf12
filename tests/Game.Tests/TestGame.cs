using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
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
}
