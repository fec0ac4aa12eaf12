/*
 * Tests chapter-three puzzle pages built in code as their prefabs would be. Add and Fill supply
 * the child objects, graphics and row lists that the components expect. Each test wires a page,
 * opens it and sends clicks or key presses. It then checks tasks, tools and visible objects. Some
 * tests go on to check the saved puzzle state with Reloaded. Reloaded writes the mid-message
 * states through userInfo and clears the cache, so the value it returns comes from the saved form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MobileUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Chapter-three puzzle pages wired as their prefabs are, on fresh managers and the example's GameController prefab.
public class ChapterThreePuzzleTests : PageTest
{
    /// <summary>
    /// Every Selectable added through this class gets an Image on its own object as its target
    /// graphic.
    /// </summary>
    protected override Component Add(Type type, string name, Transform parent)
    {
        Component c = base.Add(type, name, parent);
        if (c is Selectable s)
            s.targetGraphic = c.gameObject.AddComponent<Image>();
        return c;
    }

    // The component's unset object fields as a saved prefab has them: a child object each.
    private T Fill<T>(T c) where T : Component
    {
        // This fill recurses: each new component child is filled in turn, and a GameObject field
        // gets a bare child instead of an Image.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            if (f.GetValue(c) is Object o && o != null)
                continue;
            if (f.FieldType == typeof(GameObject))
                f.SetValue(c, New(f.Name, c.transform));
            else if (typeof(Component).IsAssignableFrom(f.FieldType))
                f.SetValue(c, Fill(Add(f.FieldType, f.Name, c.transform)));
        }
        // Each row is built through Fill, so the HandleSelectUI branch below also gives it its
        // position list.
        if (c is HandleSelectGroup g) // three rows of one spot each
            g.handleSelectUIList = Enumerable.Range(0, 3).Select(_ => Fill(Add<HandleSelectUI>("Row", g.transform))).ToList();
        // A row's only position is its own object.
        if (c is HandleSelectUI row)
            row.posGoList = new List<GameObject> { row.gameObject };
        return c;
    }

    // A clickable object on its shipped article row.
    private static T Shipped<T>(T c, int id) where T : ClickableUI
    {
        // Returns the component so the id can be set inline where it is added.
        c.id = id;
        return c;
    }

    // Saves the puzzle states and reads one back as a loaded game does.
    private T Reloaded<T>(string key) where T : ToObjectInfo, new()
    {
        // Saving must come before Clear, or the states would be gone before they are written.
        // After Clear, GetMidMsgInfo cannot return the object the test put in the cache.
        gc.userInfo.ParseMidMsg();
        gc.midMsgInfoDict.Clear();
        return DataUtil.GetMidMsgInfo<T>(key);
    }

    [Fact]
    public void YlBagGivesTheSlideAfterItsDialogAndTheBallOnlyOutsideDialogs()
    {
        gc.envInfo.curSection = 200015;
        GameObject page = Page("ChapterThreeYLBag");
        page.AddComponent<YLBag>();
        var ball = Shipped(Add<YLBagBallUI>("Ball", page.transform), 800408);
        var slide = Shipped(Add<YLBagSlideUI>("Slide", page.transform), 800461);
        Open(page);
        // The slide click starts a dialog, and a ball click while that dialog shows grants
        // nothing.
        Click(slide);
        Click(ball);
        Assert.True(QA.dialogUI.gameObject.activeSelf && !QA.taskMan.HasTaskId(300439) && !QA.taskMan.HasTaskId(300547));
        QA.dialogUI.AutoFinishDialog();
        // Once the dialog is finished, one more ball click leaves both tasks and tool 1200088
        // granted.
        Click(ball);
        Assert.True(QA.taskMan.HasTaskId(300439) && QA.taskMan.HasTaskId(300547) && DataUtil.HasTool(1200088));
    }

    [Fact]
    public void ScaryNoteTilesOpenAt1012123AndTheAwlIsTaken()
    {
        gc.envInfo.curSection = 200016;
        // Put in the cache under "thirdDoole" before the page opens, so the page works on this
        // object and the test controls every tile's start.
        var saved = new ThirdDooldeMidMsg();
        gc.midMsgInfoDict["thirdDoole"] = saved;
        GameObject page = Page("ChapterThreeThirdDoodle");
        ThirdDoodle note = Fill(page.AddComponent<ThirdDoodle>());
        Shipped(note.awlClickUI, 800412).gameObject.SetActive(false);
        note.thirdDoodleItemList = new List<ThirdDoodleItem>();
        for (int i = 0; i < 7; i++)
        {
            ThirdDoodleItem tile = Fill(Add<ThirdDoodleItem>("Tile", note.transform));
            (tile.index, tile.zdsSpriteList, tile.colorTipImage) = (i, new List<Sprite> { null, null, null, null }, null);
            saved.thirdDooldeItemInfoDict[i] = 0; // every tile starts on picture 0
            note.thirdDoodleItemList.Add(tile);
        }
        Open(page);
        string code = "1012123";
        // Tile i is clicked code[i] times. For "1012123" that is 1+0+1+2+1+2+3 = 10 clicks, 0.35 s
        // apart, and the task must stay absent before each one.
        for (int i = 0; i < 7; i++)
            for (int n = code[i] - '0'; n > 0; n--)
            {
                Assert.False(QA.taskMan.HasTaskId(300510));
                Click(note.thirdDoodleItemList[i]);
                Run(0.35f);
            }
        Assert.True(EngineLoop.RunUntil(() => QA.taskMan.HasTaskId(300510), 1f));
        // Solving shows the awl and the tip and hides the handle-select group.
        Assert.True(note.awlClickUI.gameObject.activeSelf && note.tipUI.activeSelf && !note.handleSelectGroup.activeSelf);
        Run(0.1f);
        Click(note.thirdDoodleItemList[0]); // solved tiles stay put
        Click(note.awlClickUI);
        Assert.True(DataUtil.HasTool(1200084));
        // The reloaded state must hold the solved and awl flags. Its tile values, read in key
        // order, must spell "1012123" again.
        ThirdDooldeMidMsg loaded = Reloaded<ThirdDooldeMidMsg>("thirdDoole");
        Assert.True(loaded.isSucceed && loaded.hasAcquireAwl);
        Assert.Equal(code, string.Concat(loaded.thirdDooldeItemInfoDict.OrderBy(p => p.Key).Select(p => p.Value)));
    }

    [Fact]
    public void PhoneNoteUnlocksAt19730317AndItsChatIsSavedAsRead()
    {
        GameObject page = Page("ChapterThreeMobile");
        Mobile phone = Fill(Add<Mobile>("Mobile", page.transform));
        MobileLockedUI lk = phone.mobileLockedUI;
        // Each page object is also stored in its own field by the assignments inside the list.
        phone.pageList = new List<GameObject> { (phone.noteListObj = phone.mobileNoteUI.gameObject), (phone.detailObj = phone.mobileDetailUI.gameObject), (phone.lockObj = lk.gameObject) };
        // One list of three empty sprites serves the phone, the lock screen and the detail page.
        phone.detailIconSprites = lk.headlineIconSpriteList = phone.mobileDetailUI.headlineIconSpriteList = new List<Sprite> { null, null, null };
        for (int i = 0; i < 3; i++)
        {
            MobileNoteItem note = Fill(Add<MobileNoteItem>("Note", phone.noteListObj.transform));
            (note.index, note.iconSpriteList) = (i, phone.detailIconSprites);
            note.senderText.gameObject.AddComponent<I18NText>().key = "100004_common_94";
            phone.mobileNoteUI.mobileNoteItemList.Add(note);
            phone.noteImageList.Add(note.icon);
        }
        // Only keys 0, 1, 3, 7, 9 and #, named by their characters; these cover both codes typed
        // below.
        lk.mobileKeyList = "01379#".Select(k => Add<Image>(k.ToString(), lk.transform).gameObject.AddComponent<MobileKey>()).ToList();
        foreach (MobileKey key in lk.mobileKeyList)
        {
            // keyNum is the object's name, which is the key's character.
            key.keyNum = key.name;
            key.gameObject.AddComponent<CanvasGroup>();
        }
        Open(page);

        void Press(string keys)
        {
            foreach (char k in keys)
                ExecuteEvents.Execute(lk.transform.Find(k.ToString()).gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
        }
        Click(phone.noteBtn);
        Click(phone.mobileNoteUI.mobileNoteItemList[2]);
        Run(0.1f);
        // Opening note 2 brings up the lock screen and hides that note's sender text.
        Assert.True(lk.gameObject.activeSelf && !phone.mobileNoteUI.mobileNoteItemList[2].senderText.gameObject.activeSelf);
        Press("1973#");
        Press("1"); // ignored while the error shows
        // After the wrong code, the tip shows the error text, and the "1" pressed during it leaves
        // the password empty.
        Assert.True(lk.tipsText.text == I18NManager.instance.GetText("100004_common_105") && lk.passwordText.text == "");
        // Waits 2.1 s so the error clears before the right code.
        Run(2.1f);
        Press("19730317#");
        // The detail page opens in place of the lock screen with 21 children under its
        // prefabParent.
        Assert.True(phone.detailObj.activeSelf && !lk.gameObject.activeSelf && phone.mobileDetailUI.prefabParent.childCount == 21);
        Assert.Equal(MobileMidMsgReadType.Read, Reloaded<MobileMidMsgInfo>("mobile").noteStateList[2]);
    }

    [Fact]
    public void ProjectorInRoom301OpensItsGuideThenAfterTheFirstTurnItsPage()
    {
        // Both page paths load as bare GameObjects, so only which page reaches the top of the
        // stack matters.
        foreach (string name in new[] { "ChapterThreeProjectorGuide", "ChapterThreeProjector" })
            EngineLoop.RegisterAsset("Prefab/Pages/InterfaceUI/" + name, () => new GameObject(name));
        gc.envInfo.curSection = 200015;
        ClickableObject projector = New("NeiXSJ_cyd_kong_huanDengJi_DJ_Interaction").AddComponent<ClickableObject>();
        projector.id = 800407;
        var errors = new List<string>();
        // Records logged errors and exceptions. The finally block removes the handler even when an
        // assert fails.
        Application.LogCallback log = (text, trace, type) => { if (type == LogType.Error || type == LogType.Exception) errors.Add(text); };
        Application.logMessageReceived += log;
        try
        {
            projector.PointerClickDetailOperation();
            Run(0.5f);
            Assert.Equal("ChapterThreeProjectorGuide", gc.interfaceUIManager.activePageStack.Peek().Key);
            // The guide is hidden and task 300613 added directly, after which the same click opens
            // the projector page instead.
            gc.interfaceUIManager.HidePage("ChapterThreeProjectorGuide", false);
            QA.taskMan.AddTaskId(300613);
            projector.PointerClickDetailOperation();
            Run(0.5f);
            Assert.Equal("ChapterThreeProjector", gc.interfaceUIManager.activePageStack.Peek().Key);
        }
        finally
        {
            Application.logMessageReceived -= log;
        }
        Assert.Empty(errors);
    }
}
