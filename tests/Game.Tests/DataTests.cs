/*
 * These tests load the shipped binary tables through BinaryDataManager, then start the game's
 * managers in GameController.Init's order and check a few known rows and texts. xunit builds a new
 * instance of the class for each test, so every test gets its own GameController, I18NManager and
 * ResourceManager from the field initialisers, and Dispose destroys all three. The second test
 * copies the data folder to a temporary place without Task.bytes and points UNITY_DATA_PATH there.
 * It expects the load to fail with an IOException that names the missing file.
 */
using System;
using System.IO;
using PelmeVio.Container;
using PelmeVio.DataClass;
using UnityEngine;
using Xunit;

public class DataTests : IDisposable
{
    private readonly GameController controller = TestGame.NewController();
    private readonly I18NManager i18n = new GameObject("I18NManager").AddComponent<I18NManager>();
    private readonly ResourceManager resources = new GameObject("ResourceManager").AddComponent<ResourceManager>();

    public void Dispose()
    {
        UnityEngine.Object.DestroyImmediate(controller.gameObject);
        UnityEngine.Object.DestroyImmediate(i18n.gameObject);
        UnityEngine.Object.DestroyImmediate(resources.gameObject);
    }

    [Fact]
    public void ManagersInitialiseFromTheShippedTables()
    {
        // This uses the shared Instance, so the loaded tables stay in place for whatever runs
        // after it in the same process.
        BinaryDataManager.Instance.InitData();
        Assert.True(BinaryDataManager.Instance.isDataLoaded);
        Assert.Equal("001", BinaryDataManager.Instance.GetTable<RoomContainer>().dataDic["001"].modelName);

        // The order of GameController.Init once the data is loaded.
        controller.articleManager.Init();
        controller.dialogManager.Init();
        controller.eventTriggerController.Init();
        I18NManager.instance.Init();
        controller.toolManager.Init();
        controller.notebookManager.Init();
        controller.archivePointManager.Init();
        controller.taskManager.Init();

        Assert.NotEmpty(controller.taskManager.sectionMainTaskInfoDict[SectionIdCollection.s200003]);
        Assert.True(controller.dialogManager.dialogInfoDict.ContainsKey(500039));
        // Reading one key in English, then again in Chinese, and getting two different strings
        // shows that both language tables were loaded, not just the default one.
        I18NManager.instance.ChangeLang("en");
        string english = I18NManager.instance.GetText("100001_common_37");
        I18NManager.instance.ChangeLang("cn");
        Assert.NotEqual(english, I18NManager.instance.GetText("100001_common_37"));
    }

    [Fact]
    public void MissingTableFileIsNamed()
    {
        // The copy keeps the StreamingAssets/Data layout found under Application.dataPath, so the
        // only change the loader sees is the missing Task.bytes.
        string assets = Directory.CreateTempSubdirectory("game-tests-assets-").FullName;
        string data = Path.Combine(assets, "StreamingAssets", "Data");
        Directory.CreateDirectory(data);
        foreach (string file in Directory.GetFiles(Path.Combine(Application.dataPath, "StreamingAssets", "Data")))
            File.Copy(file, Path.Combine(data, Path.GetFileName(file)), true);
        File.Delete(Path.Combine(data, "Task.bytes"));

        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", assets);
        try
        {
            // A fresh loader is used instead of Instance, so the shared, fully loaded manager is
            // not put into a failed state.
            var loader = new BinaryDataManager();
            Exception error = Assert.ThrowsAny<IOException>(() => loader.InitData());
            Assert.Contains("Task.bytes", error.Message);
            Assert.False(loader.isDataLoaded);
        }
        finally
        {
            // Clearing the variable in finally lets later tests read the shipped folder again,
            // even when an assertion above has thrown.
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);
        }
    }
}
