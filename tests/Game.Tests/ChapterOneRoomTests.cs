/*
 * Drives chapter-one room pages and objects built in code, with no prefabs loaded. Each test sets
 * the section, builds and opens a page, then sends clicks and tool drops. Between inputs it lets
 * simulated time pass with Run and EngineLoop.RunUntil. It then checks task ids, tools and saved
 * mid-message state. Several steps wait out cooldowns or animations on purpose, and the asserts
 * depend on those waits. Fill gives each component the child objects a prefab would, so the
 * components' own code can run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UI.DiaryUI;
using UI.TapeRecorder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Chapter-one room pages on the example's GameController prefab, each inside an interface page.
public class ChapterOneRoomTests : PageTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts at chapter 100002, section
    /// 200002 unless it sets curSection itself.
    /// </summary>
    public ChapterOneRoomTests() => (gc.envInfo.curChapter, gc.envInfo.curSection) = (100002, 200002);

    // The component's unset object fields as its prefab has them: a child object each.
    private T Fill<T>(T c) where T : Component
    {
        // Only fields declared on the component's own type are considered. A field is kept when it
        // holds a live object; Unity's overloaded != makes a destroyed reference count as empty,
        // so that one is replaced too.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            if (!(f.GetValue(c) is Object o && o != null) && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)))
            {
                // A GameObject field gets an Image child and stores that child's gameObject. A
                // component field gets a child with exactly that component, named after the field.
                // The new child's own fields are not filled in turn.
                Component child = Add(f.FieldType == typeof(GameObject) ? typeof(Image) : f.FieldType, f.Name, c.transform);
                f.SetValue(c, f.FieldType == typeof(GameObject) ? child.gameObject : child);
            }
        // Returns the same component so calls can nest, as in Fill(Add<...>(...)).
        return c;
    }

    [Fact]
    public void BitterGourdIsEatenBiteByBiteAfterTheCooldownAndFlushingCountsADump()
    {
        // The section is moved to 200005 before the trigger controller's Init, so Init runs with
        // that section already set.
        gc.envInfo.curSection = 200005;
        gc.eventTriggerController.Init();
        var events = new List<string>();
        // Records each event id as it becomes current; the flush later expects exactly two, in
        // order.
        QA.msgHub.Subscribe<CurEventMessage>(m => events.Add(m.curEventId));
        GameObject page = Page("ChapterOneDiningTable");
        Add<DiningTable>("DiningTable", page.transform).id = 800014;
        Food food = Add<Food>("Food", page.transform);
        food.id = 800207;
        // Two bite images: each accepted click hides the next visible one, so after one bite image
        // 0 is hidden and image 1 still shows.
        for (int i = 0; i < 2; i++)
            food.foodImageList.Add(Add<Image>("Bite" + i, food.transform));
        Open(page);
        // Lets 2.1 s pass after opening before the first click.
        Run(2.1f);

        Click(food);
        Run(0.1f);
        Click(food); // within the two-second cooldown: ignored
        Run(1f);
        Assert.True(!food.foodImageList[0].gameObject.activeSelf && food.foodImageList[1].gameObject.activeSelf);
        // One bite alone does not give task 300191.
        Assert.False(QA.taskMan.HasTaskId(300191));
        // The time since the first accepted click is now 0.1 + 1 + 1.2 = 2.3 s, past the two
        // seconds, so this click takes the last bite.
        Run(1.2f);
        Click(food);
        Assert.True(EngineLoop.RunUntil(() => QA.taskMan.HasTaskId(300191), 1f));
        // The count is 1 after two bites: it counts gourds eaten, not bites.
        Assert.Equal(1, DataUtil.GetMidMsgInfo<BitterGourdMidMsgInfo>("bitterGourd").eatCount);
        Assert.True(EngineLoop.RunUntil(() => QA.taskMan.HasTaskId(300250), 1.5f)); // the table's breakfast, through E13

        ClosestoolUI toilet = Add<ClosestoolUI>("Toilet", page.transform);
        toilet.id = 800010;
        // The gourd's row from the shipped tool table, used as the dragged item for both flushes.
        ToolInfo gourd = QA.toolMan.toolInfoDict[1200002];
        ClickableObject kitchen = New("BitterGourd").AddComponent<ClickableObject>(); // the kitchen's gourd; E at it clicks it
        kitchen.id = 800219;
        Run(0.1f);
        kitchen.PointerClickDetailOperation();
        // Taking the kitchen's gourd both grants tool 1200002 and hides the kitchen object.
        Assert.True(DataUtil.HasTool(1200002) && !kitchen.gameObject.activeSelf);
        toilet.PointerUpOperation(gourd);
        Assert.True(EngineLoop.RunUntil(() => events.Count == 2, 2f)); // the flush closes the page: both events play
        Assert.Equal(new[] { "E13", "E15" }, events);
        gc.envInfo.curSection = 200006; // the next day's kitchen has a gourd again, and its flush has its own task
        // Picking up the gourd hid this object, so it is shown again before the second pick-up.
        kitchen.gameObject.SetActive(true);
        kitchen.PointerClickDetailOperation();
        toilet.PointerUpOperation(gourd);
        Assert.True(EngineLoop.RunUntil(() => QA.taskMan.HasTaskId(300251), 1f));
        // The second flush uses up the tool, and dumpCount reaches 2, one per flush across the two
        // sections.
        Assert.False(DataUtil.HasTool(1200002));
        Assert.Equal(2, DataUtil.GetMidMsgInfo<BitterGourdMidMsgInfo>("bitterGourd").dumpCount);
    }

    [Fact]
    public void DeskLockOpensAt25497AndUnlocksTheDrawer()
    {
        // The drawer sits on a separate Desk object outside the lock page and is clicked only
        // after the lock is solved.
        ShortDrawer drawer = Fill(Add<ShortDrawer>("ShortDrawer", New("Desk").transform));
        drawer.id = 800025;
        GameObject page = Page("ChapterOneDeskLock");
        DeskLockPassword lk = Fill(Add<DeskLockPassword>("Lock", page.transform));
        // The bar starts at x = 80 so the asserts can tell its slide to 0 and back apart.
        lk.barPosition1.localPosition = new Vector3(80f, 0f, 0f);
        for (int i = 0; i < 5; i++)
        {
            // Each wheel gets its lock, its position index and a digits image 1200 tall.
            PasswordInteract w = Add<PasswordInteract>("Wheel" + i, lk.transform);
            (w.passwordLock, w.index, w.imageTrans) = (lk, i, Add<Image>("Digits", w.transform).rectTransform);
            w.imageTrans.sizeDelta = new Vector2(100f, 1200f); // 12 digit slots of 100
        }
        Open(page);

        // Wheel i gets steps[i] presses: MoveUp for a positive count, MoveDown for a negative one,
        // with 0.3 s after each press. For example, -6 presses MoveDown six times on wheel 0.
        void Dial(params int[] steps) // the wheels' arrow buttons, one step at a time
        {
            for (int i = 0; i < steps.Length; i++)
                for (int s = steps[i]; s != 0; s -= Math.Sign(s), Run(0.3f))
                    (s > 0 ? (Action)lk.passwordInteractArr[i].MoveUp : lk.passwordInteractArr[i].MoveDown)();
        }
        Dial(-6, 5, -4, 3, 0); // 8-0-8-6-8 to 2-5-4-9-8
        Run(1.2f);
        // With the wrong code the bar has gone to 0 after the 1.2 s wait.
        Assert.Equal(0f, lk.deskLockBarTrans.localPosition.x);
        // One step down on the last wheel turns 2-5-4-9-8 into 2-5-4-9-7, and the bar moves back
        // to 80.
        Dial(0, 0, 0, 0, -1);
        Run(1.2f);
        Assert.Equal(80f, lk.deskLockBarTrans.localPosition.x);
        // Task 300186 and the drawer's saved key are checked only once the lock page is hidden.
        page.SetActive(false);
        Assert.True(EngineLoop.RunUntil(() => QA.taskMan.HasTaskId(300186), 1f));
        Assert.True(DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("shortDrawer").key);

        // With the key saved, clicking the drawer gives task 300597.
        Click(drawer);
        Assert.True(EngineLoop.RunUntil(() => QA.taskMan.HasTaskId(300597), 1f));
    }

    [Fact]
    public void RoomBookshelfOpensTheFiveBookPageWhoseBooksAnswerTheCursor()
    {
        // Faults is disposed when the method ends and is checked empty after the hover checks.
        using var faults = new Faults();
        // Loading this asset path builds a page with a BaseInterfaceUI and five BookItems, ids
        // 800029 to 800033. Clicking the shelf can then show it without a real prefab.
        EngineLoop.RegisterAsset("Prefab/Pages/InterfaceUI/ChapterOneFiveBook", () =>
        {
            GameObject asset = New("ChapterOneFiveBook");
            asset.AddComponent<BaseInterfaceUI>();
            for (int i = 0; i < 5; i++)
                Add<UI.FiveBook.BookItem>("Book" + i, asset.transform).id = 800029 + i;
            return asset;
        });
        var labels = new List<int>();
        // Only labels being shown are recorded, in arrival order.
        QA.msgHub.Subscribe<ShowTipLabelMessage>(m => { if (m.isShow) labels.Add(m.articleBaseId); });
        ClickableObject shelf = New("Bookshelf").AddComponent<ClickableObject>();
        shelf.id = 800034;

        shelf.PointerClickDetailOperation();
        Assert.True(EngineLoop.RunUntil(() => gc.interfaceUIManager.activePageStack.Count > 0, 3f));
        KeyValuePair<string, GameObject> top = gc.interfaceUIManager.activePageStack.Peek();
        Assert.Equal("ChapterOneFiveBook", top.Key);
        // The books are found in child order, so they are hovered from 800029 up, and the label
        // list must match that order.
        foreach (UI.FiveBook.BookItem book in top.Value.GetComponentsInChildren<UI.FiveBook.BookItem>())
            Send(book, UnityEngine.EventSystems.ExecuteEvents.pointerEnterHandler);
        Assert.Equal(new[] { 800029, 800030, 800031, 800032, 800033 }, labels);
        Assert.Empty(faults);
    }

    [Fact]
    public void TapeRecorderPlaysTheTestOnlyWithTheTapeLoaded()
    {
        ToolInfo tape = QA.toolMan.toolInfoDict[1200007];
        GameObject page = Page("ChapterOneTapeRecorder");
        TapeRecorder rec = Fill(Add<TapeRecorder>("TapeRecorder", page.transform));
        rec.id = 800095;
        // The confirm UI starts hidden, so the first assert can show that a drop on the closed lid
        // does not bring it up.
        rec.tapeRecorderConfirmUI.gameObject.SetActive(false);
        (rec.tipItem.tipPopupItemList, rec.tipItem.enabled) = (new List<TipPopupItem>(), false); // only its labels matter
        Open(page);

        rec.PointerUpOperation(tape); // lid closed: ignored
        Assert.False(rec.tapeRecorderConfirmUI.gameObject.activeSelf);
        // The first click opens the lid, which shows openImage.
        Click(rec);
        Assert.True(rec.openImage.gameObject.activeSelf);
        Click(rec); // no tape yet: a tip, no test
        Run(0.5f);
        // A dialog shows, but switchOnImage stays hidden, so nothing plays.
        Assert.True(gc.dialogUI.gameObject.activeSelf && !rec.switchOnImage.gameObject.activeSelf);
        gc.dialogUI.AutoFinishDialog();

        rec.PointerUpOperation(tape);
        Run(0.1f);
        // After the drop, clicks the first button the selection-confirm UI has put under its
        // prefabParent.
        Click(gc.selectionConfirmUI.prefabParent.GetChild(0).GetComponent<Button>());
        Run(1.2f);
        Assert.True(rec.tape.activeSelf && DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("tapeRecorder").key);
        Click(rec);
        // Waits up to 12 s for playback to reach its dialog; task 300159 comes only after that
        // dialog is finished.
        Assert.True(EngineLoop.RunUntil(() => gc.dialogUI.gameObject.activeSelf, 12f));
        Assert.False(QA.taskMan.HasTaskId(300159));
        gc.dialogUI.AutoFinishDialog();
        Assert.True(EngineLoop.RunUntil(() => QA.taskMan.HasTaskId(300159), 1f));
    }

    [Fact]
    public void DiaryIsWrittenAndOnlyThenConfirmed()
    {
        gc.envInfo.curSection = 200004;
        GameObject page = Page("ChapterOneDiary");
        DiaryUI diary = Add<DiaryUI>("Diary", page.transform);
        // The page-curl book is filled under the diary, and its object also carries the
        // DiaryAutoFlip the diary is given.
        DiaryPageCurl book = Fill(Add<DiaryPageCurl>("Book", diary.transform));
        (diary.bookObj, diary.diaryAutoFlip) = (book.gameObject, book.gameObject.AddComponent<DiaryAutoFlip>());
        // Fills the diary's remaining fields, then hides the affirm button, so only the start
        // button shows at first.
        Fill(diary).affirmBtn.gameObject.SetActive(false);
        var pages = new[] { book.LeftNext, book.RightNext };
        foreach (Image side in pages)
            Add<Text>("Text", side.transform).rectTransform.sizeDelta = new Vector2(400f, 600f);
        Open(page);

        Assert.True(diary.startBtn.gameObject.activeSelf);
        Click(diary.startBtn);
        Run(0.5f);
        Click(diary.affirmBtn); // still writing
        Assert.False(QA.taskMan.HasTaskId(300181));
        // Waits up to 30 s for the affirm button to become interactable, after which at least one
        // side holds text.
        Assert.True(EngineLoop.RunUntil(() => diary.affirmBtn.interactable, 30f));
        Assert.Contains(pages, p => p.GetComponentInChildren<Text>().text.Length > 0);
        Click(diary.affirmBtn);
        Assert.True(QA.taskMan.HasTaskId(300181));
    }

    [Fact]
    public void HearthGivesItsToolOnDaysFourAndFiveAndLightsAfterTwoToFourClicks()
    {
        gc.envInfo.curSection = 200005;
        // Gives GameUI a filled NewToolUI before the stove grants its tool.
        GameUI.instance.newToolUI = Fill(Add<NewToolUI>("NewToolUI", GameUI.instance.transform));
        HearthObject stove = New("Hearth").AddComponent<HearthObject>();
        stove.id = 800245;
        // In section 200005 one click on the stove object gives task 300285 and tool 1200048.
        stove.PointerClickDetailOperation();
        Assert.True(QA.taskMan.HasTaskId(300285) && DataUtil.HasTool(1200048));

        gc.envInfo.curSection = 200016; // later the stove opens its page, where its switch lights it
        GameObject page = Page("ChapterThreeHearth");
        Hearth hearth = Fill(Add<Hearth>("Hearth", page.transform));
        hearth.id = 800592;
        hearth.fire.SetActive(false);
        Open(page);
        // One click followed by 1 s does not light the fire.
        Click(hearth);
        Run(1f);
        Assert.False(hearth.fire.activeSelf);
        // Up to three more clicks, 1.2 s apart, stopping once the fire shows: two to four clicks
        // in all.
        for (int i = 0; i < 3 && !hearth.fire.activeSelf; i++)
        {
            Click(hearth);
            Run(1.2f);
        }
        Assert.True(hearth.fire.activeSelf);
    }
}
