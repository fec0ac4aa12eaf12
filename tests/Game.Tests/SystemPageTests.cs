/*
 * Tests the QTE prompts, the cheat console, the pause menu and the language setting against a
 * GameController made from its prefab, with fresh singleton managers around it. Pages are built
 * inactive from components, wired field by field, then activated. Keys and clicks go through
 * Input.SetKey frames and ExecuteEvents. Objects made at the root are kept in made, so Dispose can
 * destroy them with the controller and put Time.timeScale back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Setting;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class SystemPageTests : IDisposable
{
    private readonly GameController controller;
    private readonly List<GameObject> made = new List<GameObject>();
    private readonly QTEUI qte;

    public SystemPageTests()
    {
        // The first scene's managers and the example's GameController prefab, whose Start loads the saved settings.
        GameScenes.Register();
        // Each manager's current instance is destroyed and a new one made at the root; the sound
        // manager also gets a music AudioSource.
        Fresh(I18NManager.instance);
        Fresh(ResourceManager.instance);
        Fresh(SoundManager.instance).musicAudio = Make<AudioSource>();
        Fresh(ObjectPool.instance);
        // The old GameController is destroyed before the prefab is instantiated. The copy then
        // gets new EnvironmentInfo and UserInfo, and qte is its QTE page.
        Kill(GameController.manager);
        controller = Object.Instantiate(Resources.Load<GameObject>("Prefab/Local/GameController")).GetComponent<GameController>();
        (controller.envInfo, controller.userInfo, qte) = (new EnvironmentInfo(), new UserInfo(), controller.qteUI);
        // The settings file is written with language cn before the first frame, so the
        // controller's Start, which runs on that frame, reads cn.
        new DataStorageManager().SaveInfo("Setting.es3", "settingInfo", new SettingInfo { languageName = "cn" }.ToString());
        EngineLoop.Frame(1f / 30f);
    }

    public void Dispose()
    {
        Object.DestroyImmediate(controller.gameObject);
        foreach (GameObject go in made)
            if (go != null)
                Object.DestroyImmediate(go);
        // timeScale is reset because the cheat test leaves it at 2.
        Time.timeScale = 1f;
    }

    /// <summary>
    /// A root object is added to made for Dispose, and one with a parent is destroyed with it.
    /// Passing active false lets a test set fields before the component's Awake and OnEnable run.
    /// </summary>
    private T Make<T>(Component parent = null, bool active = true) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(active);
        if (parent == null)
            made.Add(go);
        else
            go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Unity's null check also treats an already destroyed object as null, so Kill skips it.
    /// </summary>
    private static void Kill(Component old)
    {
        if (old != null)
            Object.DestroyImmediate(old.gameObject);
    }

    private T Fresh<T>(T old) where T : Component
    {
        Kill(old);
        return Make<T>();
    }

    private Button Btn(Component parent) => Make<Image>(parent).gameObject.AddComponent<Button>();

    /// <summary>
    /// Each press is one frame down and one frame up, 2/30 s in all, so five presses take 10
    /// frames.
    /// </summary>
    private static void Press(KeyCode key, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            Input.SetKey(key, true);
            EngineLoop.Frame(1f / 30f);
            Input.SetKey(key, false);
            EngineLoop.Frame(1f / 30f);
        }
    }

    private static void Click(Component c) =>
        ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);

    [Fact]
    public void SingleClickQteFillsByBandsDrainsWhenIdleAndTimesOut()
    {
        SingleClickQTEUI single = qte.singleClickQTEUI;
        // The prologue corridor's first door (A9), with its shipped row, in the room it is played in.
        made.ForEach(Object.DontDestroyOnLoad);
        SceneManager.LoadScene("002-Corridor");
        EngineLoop.Frame(1f / 30f);
        QA.qteMan.Init();
        int success = 0, clicks = 0, timeouts = 0;
        void Show(float time) => single.Show(time, Vector3.zero, () => success++, () => clicks++, () => timeouts++);

        single.ConfigData("001");
        Show(2f);
        // A single tap gives 15. With no more taps the prompt times out within 3 s, its fill
        // drained below 10.
        Press(KeyCode.Space);
        Assert.Equal(15f, single.CurPercent);
        Assert.True(EngineLoop.RunUntil(() => timeouts == 1, 3f));
        Assert.True(single.CurPercent < 10f);

        Show(5f);
        Press(KeyCode.Space, 5);
        Assert.Equal(67.5f, single.CurPercent); // 4 taps of 15 below 50, then 7.5
        // From 67.5, four more taps at 7.5 reach 97.5 and the fifth ends it with a success. Clicks
        // total 1 + 5 + 5 = 11, and the prompt hides.
        Press(KeyCode.Space, 5);
        Assert.Equal((1, 11, 1, false), (success, clicks, timeouts, single.gameObject.activeSelf));

        Show(3f);
        Press(KeyCode.Space);
        Assert.True(EngineLoop.RunUntil(() => single.CurPercent < 10f, 2f)); // drains again after a success
    }

    [Fact]
    public void LoopClickQteCountsOnlyAlternatingKeys()
    {
        LoopClickQTEUI loop = qte.loopClickQTEUI;
        int success = 0;

        // Thirty presses of A alone never succeed. Alternating D and A, up to 40 presses, must
        // succeed, after which the prompt hides.
        loop.Show(1.4f, 10f, () => success++);
        Press(KeyCode.A, 30);
        Assert.Equal(0, success);
        for (int i = 0; i < 40 && success == 0; i++)
            Press(i % 2 == 0 ? KeyCode.D : KeyCode.A);
        Assert.Equal((1, false), (success, loop.gameObject.activeSelf));
    }

    [Fact]
    public void ComboClickQteNeedsTheSequenceInTime()
    {
        ComboClickQTEUI combo = qte.comboClickQTEUI;
        int success = 0, fail = 0, clicks = 0;
        void Show(float time) => combo.Show(new List<KeyCode> { KeyCode.W, KeyCode.A }, time, () => success++, () => fail++, () => clicks++);

        // W then A within 1 s is one success and two clicks.
        Show(1f);
        Press(KeyCode.W);
        Press(KeyCode.A);
        Assert.Equal((1, 0, 2), (success, fail, clicks));
        // W then S fails at once and hides the prompt; only one of those two presses adds to
        // clicks, taking it from 2 to 3.
        Show(1f);
        Press(KeyCode.W);
        Press(KeyCode.S); // wrong key
        Assert.Equal((1, 1, 3, false), (success, fail, clicks, combo.gameObject.activeSelf));
        Show(0.5f); // runs out
        Assert.True(EngineLoop.RunUntil(() => fail == 2, 2f));
    }

    [Fact]
    public void CheatConsoleRunsTypedCodesAndEchoesThem()
    {
        // Data, tools and plot branches are initialised, and the GameUI instance is replaced by a
        // copy of its prefab under NormalUIManager, before the cheat page exists.
        PelmeVio.DataClass.BinaryDataManager.Instance.InitData();
        controller.toolManager.Init();
        controller.plotBranchMan.Init();
        Kill(GameUI.instance);
        Object.Instantiate(Resources.Load<GameObject>("Prefab/Pages/NormalUI/GameUI"), controller.normalUIManager.transform);
        // The cheat page and its item prefab are made inactive at the root so their fields are set
        // before they wake; each result line's text is showText.
        CheatUI cheat = Make<CheatUI>(null, false);
        (cheat.input, cheat.scrollRect, cheat.resultText) = (Make<InputField>(cheat), Make<ScrollRect>(cheat), Make<Text>(cheat));
        cheat.content = Make<RectTransform>(cheat);
        cheat.itemPrefab = Make<CheatItem>(null, false);
        cheat.itemPrefab.showText = Make<Text>(cheat.itemPrefab);

        // Ctrl+Alt+9 shows the page through NormalUIManager, from its prefab.
        EngineLoop.RegisterAsset("Prefab/Pages/NormalUI/CheatUI", () => cheat.gameObject);
        // Both modifiers are held across the two frames of the 9 press and released after.
        Input.SetKey(KeyCode.LeftControl, true);
        Input.SetKey(KeyCode.LeftAlt, true);
        Press(KeyCode.Alpha9);
        Input.SetKey(KeyCode.LeftControl, false);
        Input.SetKey(KeyCode.LeftAlt, false);
        // The page is read back from NormalUIManager and must be active, with player movement
        // disabled.
        cheat = (CheatUI)controller.normalUIManager.GetPage(NormalUIType.CheatUI);
        Assert.True(cheat.gameObject.activeSelf && controller.disablePlayerMove);
        // Each code is typed into the input and sent with Return.
        string[] codes = { "get tool 1200085", "get tool 99", "set speed 2", "set speed 0", "set plot branch isConfess true" };
        foreach (string code in codes)
        {
            cheat.input.text = code;
            Press(KeyCode.Return);
        }

        // Only tool 1200085 is added, timeScale stays 2 after set speed 0, and isConfess is true.
        Assert.Equal((1200085, 2f, true), (controller.userInfo.toolIdList.Single(), Time.timeScale, QA.plotBranchMan.info.isConfess));
        Text[] lines = cheat.content.GetComponentsInChildren<Text>(true);
        // Every code is echoed in order, and a green channel above 0.9 marks exactly the three
        // codes that took effect.
        Assert.Equal(codes, lines.Select(t => t.text));
        Assert.Equal(new[] { true, false, true, false, true }, lines.Select(t => t.color.g > 0.9f));
        // Escape closes the page and gives movement back.
        Press(KeyCode.Escape);
        Assert.False(cheat.gameObject.activeSelf || controller.disablePlayerMove);
    }

    [Fact]
    public void PauseMenusBackToTitleAsksFirstAndEscapeKeepsTheGame()
    {
        using var faults = new Faults();
        PelmeVio.DataClass.BinaryDataManager.Instance.InitData();
        I18NManager.instance.Init();
        InfoAlertUI alert = controller.infoAlertUI;
        // The five items are assigned by reflection to the menu's public fields of those names and
        // listed in itemList, each with two empty background sprites.
        GameSettingUI menu = Make<GameSettingUI>(null, false);
        menu.itemList = new List<GameSettingItem>();
        foreach (string name in new[] { "continueItem", "saveItem", "readItem", "detailItem", "backItem" })
        {
            GameSettingItem item = Make<GameSettingItem>(menu);
            (item.backgroundImage, item.selectIcon, item.backgroundSpList) = (Make<Image>(item), Make<Image>(item), new List<Sprite> { null, null });
            typeof(GameSettingUI).GetField(name).SetValue(menu, item);
            menu.itemList.Add(item);
        }
        menu.gameObject.SetActive(true);
        EngineLoop.Frame(1f / 30f);

        // After 0.5 s, clicking back has opened the alert with the title text for key
        // 100002_common_420.
        Click(menu.backItem);
        EngineLoop.RunUntil(() => false, 0.5f);
        Assert.True(alert.gameObject.activeSelf);
        Assert.Equal(I18NManager.instance.GetText("100002_common_420"), alert.titleText.text);
        // Escape closes only the alert; the menu stays active and player movement stays disabled.
        Press(KeyCode.Escape);
        Assert.False(alert.gameObject.activeSelf);
        Assert.True(menu.gameObject.activeSelf && controller.disablePlayerMove);
        Assert.Empty(faults);
    }

    [Fact]
    public void LanguagePageSavesAndAppliesOnlyAConfirmedChange()
    {
        // The two colors and two sprites are shared by the switch and the row; the language list
        // is cn, en, tw.
        var colors = new List<Color> { Color.white, Color.black };
        var sprites = new List<Sprite> { null, null };
        InfoAlertUI alert = controller.infoAlertUI;
        GameDetailSettingLanguageUI page = Make<GameDetailSettingLanguageUI>(null, false);
        GameDetailSettingSwitchSetting languages = page.languageSetting = Make<GameDetailSettingSwitchSetting>(page);
        (languages.leftBtn, languages.rightBtn, languages.curValueText) = (Btn(languages), Btn(languages), Make<Text>(languages));
        (languages.itemList, languages.arrowSpriteList, languages.textColorList) = (new List<string> { "cn", "en", "tw" }, sprites, colors);
        GameDetailSettingItem row = page.languageParentItem = Make<GameDetailSettingItem>(page);
        (row.titleText, row.backgroundImage, row.backgroundSpList, row.titleColorList) = (Make<Text>(row), Make<Image>(row), sprites, colors);
        (row.parentUI, row.childComponent, page.itemList) = (page, languages, new List<GameDetailSettingItem> { row });
        int published = 0;
        // Every ChangeLanguageMessage raised is counted.
        QA.msgHub.Subscribe<ChangeLanguageMessage>(m => published++);
        page.gameObject.SetActive(true);
        EngineLoop.Frame(1f / 30f);

        // The right arrow moves from cn to en. Confirming opens the alert, and cancelling it puts
        // the index back to 0, keeps cn in the settings and publishes nothing.
        Click(languages.rightBtn);
        Assert.Equal("en", languages.GetShowText());
        page.Confirm();
        EngineLoop.Frame(1f / 30f);
        Click(alert.cancelBtn);
        Assert.Equal((0, "cn", 0), (languages.curIndex, controller.settingInfo.languageName, published));

        // Two SelectNext calls on the row move the choice cn to en to tw. Confirming the alert
        // changes the setting and the I18N language, sends one message, and closes the alert.
        row.SelectNext();
        row.SelectNext();
        page.Confirm();
        EngineLoop.Frame(1f / 30f);
        Click(alert.confirmBtn);
        Assert.Equal(("tw", "tw", 1, false),
            (controller.settingInfo.languageName, I18NManager.instance.curLanguage.Name, published, alert.gameObject.activeSelf));
        // A new DataStorageManager reads tw back from Setting.es3, so the change was written.
        Assert.Equal("tw", new DataStorageManager().ParseInfo<SettingInfo>("Setting.es3", "settingInfo").languageName);
    }
}
