/*
 * Builds chapter-one puzzle components by hand under one page object with Canvas, GraphicRaycaster
 * and BaseInterfaceUI, in a freshly booted new game. Each puzzle is played through pointer events,
 * mouse input or direct clicks, then task ids and saved state are checked. xUnit makes a new
 * instance per test, so the constructor boots, waits out the prologue's opening, builds the page
 * and starts collecting exceptions each time. Dispose stops collecting, destroys the game, and
 * fails the test if a logged exception names one of the page's component types. Ui makes a
 * RectTransform child carrying the requested component, Fill hands that factory to TestGame.Fill,
 * and Open activates the page and runs one frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.FiveBook;
using UI.Globe;
using UI.Homework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Chapter-one puzzle pages, each wired as its prefab is, inside an interface page of a new game.
public class ChapterOnePuzzleTests : IDisposable
{
    /// <summary>
    /// Kept inactive until Open, so the components built under it are only enabled after the test
    /// has wired their fields.
    /// </summary>
    private readonly GameObject page;
    /// <summary>
    /// Each entry is an exception message followed by its stack.
    /// </summary>
    private readonly List<string> errors = new List<string>();

    public ChapterOnePuzzleTests()
    {
        TestGame.BootNewGame();
        Wait(10f); // the prologue's opening (A0) plays out first
        page = new GameObject("Page");
        page.SetActive(false);
        page.AddComponent<RectTransform>();
        page.AddComponent<Canvas>();
        page.AddComponent<GraphicRaycaster>();
        page.AddComponent<BaseInterfaceUI>();
        Application.logMessageReceived += OnLog;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        // Only faults of the page's own code count here, not of the scene around it.
        string[] types = page.GetComponentsInChildren<Component>(true).Select(c => " " + c.GetType().FullName + ".").ToArray();
        TestGame.DestroyAll();
        // Asserted only after DestroyAll, so the game is torn down even when this fails.
        Assert.DoesNotContain(errors, e => types.Any(e.Contains));
    }

    private void OnLog(string condition, string stack, LogType type)
    {
        if (type == LogType.Exception)
            errors.Add(condition + stack);
    }

    private static T Ui<T>(Transform parent) where T : Component => (T)Ui(typeof(T), parent);

    private static Component Ui(Type type, Transform parent)
    {
        var go = new GameObject(type.Name);
        go.AddComponent<RectTransform>().SetParent(parent, false);
        // Reuses a component the new object already has, such as its RectTransform, instead of
        // adding a second one.
        Component c = go.GetComponent(type) != null ? go.GetComponent(type) : go.AddComponent(type);
        // A Selectable gets an Image as its target graphic, so it has a graphic to show its state.
        if (c is Selectable selectable)
            selectable.targetGraphic = go.AddComponent<Image>();
        return c;
    }

    private static T Add<T>(Component c) where T : Component => c.gameObject.AddComponent<T>();

    private static T Fill<T>(T c) where T : Component => TestGame.Fill(c, Ui);

    private static void Send<T>(Component c, ExecuteEvents.EventFunction<T> f) where T : IEventSystemHandler =>
        ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), f);

    /// <summary>
    /// The condition never holds, so this just runs the loop for the given seconds.
    /// </summary>
    private static void Wait(float seconds) => EngineLoop.RunUntil(() => false, seconds);

    private void Open()
    {
        page.SetActive(true);
        // One 1/30 s frame lets the just-enabled components run once before the test acts.
        EngineLoop.Frame(1f / 30f);
    }

    [Fact]
    public void CalendarTearsTodaysPageOnlyOnALongLeftSwipe()
    {
        GameController.manager.envInfo.curSection = 200001;
        Calendar cal = Fill(Ui<Calendar>(page.transform));
        cal.id = 800008;
        // Two date pages; each CanvasGroup's object is also listed as that day's date object.
        for (int i = 0; i < 2; i++)
        {
            cal.canvasGroupList.Add(Ui<CanvasGroup>(cal.transform));
            cal.calenderDateList.Add(cal.canvasGroupList[i].gameObject);
        }
        Open();

        void Swipe(float fromX, float toX)
        {
            foreach (float x in new[] { fromX, toX })
            {
                Input.SetMousePosition(new Vector3(x, 500f, 0f));
                // The button is down only on the first frame, at fromX, and up on the second, at
                // toX: Swipe(500, 400) presses at 500 and releases at 400, a 100 px move left.
                Input.SetMouseButton(0, x == fromX);
                EngineLoop.Frame(1f / 30f);
            }
        }
        // A 100 px left swipe must not tear the page, while the 220 px one after it must.
        Swipe(500f, 400f);
        Wait(2f);
        Assert.False(QA.taskMan.HasTaskId(300128));
        Swipe(700f, 480f);
        Assert.True(EngineLoop.RunUntil(() => QA.taskMan.HasTaskId(300128), 3f));

        // Closing the torn page asks for the day's next event, B12, from the shipped rows.
        var events = new List<string>();
        QA.msgHub.Subscribe<CurEventMessage>(m => events.Add(m.curEventId));
        // Hiding the page closes it, which is what sends the next event.
        page.SetActive(false);
        Assert.True(EngineLoop.RunUntil(() => events.Contains("B12"), 2f));

        // The next day's page of the same calendar tears as well, once B12's dialog is read.
        GameController.manager.envInfo.curSection = 200002;
        Assert.True(TestGame.ReadDialogsUntil(() => !GameController.manager.dialogUI.gameObject.activeInHierarchy, 30f));
        Open();
        Swipe(700f, 480f);
        Assert.True(EngineLoop.RunUntil(() => QA.taskMan.HasTaskId(300143), 3f));
    }

    [Fact]
    public void TablewareTakesOnlySmallerPlatesAndIsSolvedWhenOneStackHoldsAll()
    {
        Tableware table = Fill(Ui<Tableware>(page.transform));
        (table.XPositions, table.baseHeight, table.itemBaseHeights) = (new[] { 200f, 600f, 1000f }, 100f, new[] { 10f, 10f, 10f, 10f, 10f, 10f });
        table.tablewareItems = new GameObject[6];
        for (int i = 0; i < 6; i++)
            table.tablewareItems[i] = Ui<Image>(table.transform).gameObject;
        var stacks = new TablewareInteract[3];
        for (int i = 0; i < 3; i++)
        {
            stacks[i] = Ui<TablewareInteract>(table.transform);
            // Each stack sits at its table x, at height 300.
            stacks[i].transform.localPosition = new Vector3(table.XPositions[i], 300f, 0f);
            // Each stack gets a 300 by 400 Image.
            Add<Image>(stacks[i]).rectTransform.sizeDelta = new Vector2(300f, 400f);
            (stacks[i].tableware, stacks[i].index) = (table, i);
        }
        Open();

        void Move(int from, int to)
        {
            // A move is pointer down on the source, one frame, the mouse moved to the target's x,
            // then pointer up on the target.
            Send(stacks[from], ExecuteEvents.pointerDownHandler);
            EngineLoop.Frame(1f / 30f);
            Input.SetMousePosition(new Vector3(table.XPositions[to], 300f, 0f));
            Send(stacks[to], ExecuteEvents.pointerUpHandler);
        }
        Move(0, 1); // plate 3 is larger than plate 5 on stack 1: it goes back
        // Plate 3 is back on stack 0 at x 200 and y 110, the base 100 plus one plate height of 10.
        Assert.Equal(new Vector3(200f, 110f, 0f), table.tablewareItems[3].transform.localPosition);
        // Read as pairs of stack indices, from then to: "12" moves the top plate of stack 1 to
        // stack 2; the 42 digits make 21 moves.
        string solution = "120120210120121020120102121020210120121020";
        for (int i = 0; i < solution.Length; i += 2)
            Move(solution[i] - '0', solution[i + 1] - '0');
        // The task is not added by the last move itself, only within the 2 s after it.
        Assert.False(QA.taskMan.HasTaskId(300309));
        Assert.True(EngineLoop.RunUntil(() => QA.taskMan.HasTaskId(300309), 2f));
    }

    [Fact]
    public void TornPaperPiecesJoinOnlyTouchingTheirNeighboursAndFinishAsOneSheet()
    {
        GameObject bg = Ui<CanvasGroup>(page.transform).gameObject;
        var ps = new PaperSplicing[5];
        for (int i = 0; i < 5; i++)
        {
            ps[i] = Ui<PaperSplicing>(page.transform);
            Add<Image>(ps[i]).rectTransform.sizeDelta = new Vector2(100f, 100f);
            // Each piece is 100 by 100 at x = i * 100, so neighbours touch exactly, and starts at
            // its initial position.
            ps[i].transform.localPosition = ps[i].initialPosition = new Vector3(i * 100f, 0f, 0f);
            ps[i].bg = bg;
        }
        // Each piece lists its neighbours and their offsets: piece 2 has piece 1 at -100 and piece
        // 3 at +100.
        for (int i = 0; i < 5; i++)
            foreach (int n in new[] { i - 1, i + 1 })
                if (n >= 0 && n < 5)
                {
                    ps[i].relativeObj.Add(ps[n].gameObject);
                    ps[i].relativePos.Add(new Vector3((n - i) * 100f, 0f, 0f));
                }
        ps[4].transform.localPosition = new Vector3(405f, 8f, 0f); // near, not touching
        Open();

        // Only pieces 0, 2 and 4 end a drag; piece 2's group then holds three pieces, while piece
        // 4, 5 px away, joins nothing.
        foreach (int i in new[] { 0, 2, 4 })
            Send(ps[i], ExecuteEvents.endDragHandler);
        Wait(1f);
        Assert.Equal(3, ps[2].adsorbentObjGroup.Count);
        Assert.Empty(ps[4].adsorbentObjGroup);
        Assert.False(QA.taskMan.HasTaskId(10536));

        // At x 395 piece 4 overlaps piece 3 by 5 px, and its group then holds four pieces.
        ps[4].transform.localPosition = new Vector3(395f, 8f, 0f);
        Send(ps[4], ExecuteEvents.endDragHandler);
        Assert.Equal(4, ps[4].adsorbentObjGroup.Count);
        Assert.True(EngineLoop.RunUntil(() => QA.taskMan.HasTaskId(10536), 5f));
    }

    [Fact]
    public void HomeworkPassesPageByPageOnlyWithTheRightAnswers()
    {
        Homework hw = Fill(Ui<Homework>(page.transform));
        var toggles = new List<Toggle>();
        // Sheet 0 has three groups and sheet 1 two (3 - p), three toggles each, all in one flat
        // list: indices 0 to 8 are sheet 0 and 9 to 14 sheet 1, index = offset + group * 3 +
        // choice.
        for (int p = 0; p < 2; p++)
        {
            DetailHomework sheet = Fill(Ui<DetailHomework>(hw.transform));
            Add<CanvasGroup>(sheet);
            sheet.index = p;
            for (int g = 0; g < 3 - p; g++)
            {
                HomeworkToggleGroup group = Ui<HomeworkToggleGroup>(sheet.transform);
                Add<ToggleGroup>(group);
                for (int i = 0; i < 3; i++)
                    group.toggleList.Add(Ui<Toggle>(group.transform));
                sheet.toggleGroupsList.Add(group);
                toggles.AddRange(group.toggleList);
            }
            hw.homeworkList.Add(sheet.gameObject);
            hw.detailHomeworkList.Add(sheet);
        }
        Open();

        // Traced: 0, 5, 6 pick choices 0, 2, 0 in sheet 0; 7 then switches its third group to
        // choice 1; 11 and 12 pick choices 2 and 0 in sheet 1.
        void Answer(int sheet, params int[] toggleIndices)
        {
            foreach (int i in toggleIndices)
                Send(toggles[i], ExecuteEvents.pointerClickHandler);
            Send(hw.detailHomeworkList[sheet].affirmBtn, ExecuteEvents.pointerClickHandler);
            Wait(1f);
        }
        Answer(0, 0, 5, 6); // "020"
        // A wrong sheet shows a dialog and leaves the second sheet hidden until that dialog is
        // finished.
        Assert.True(QA.dialogUI.gameObject.activeSelf);
        Assert.False(hw.homeworkList[1].activeSelf);
        QA.dialogUI.AutoFinishDialog();
        EngineLoop.Frame(1f / 30f);
        Answer(0, 7); // "021"
        Assert.True(hw.homeworkList[1].activeSelf);
        Answer(1, 11, 12); // "20"
        Assert.True(QA.taskMan.HasTaskId(300160));
    }

    [Fact]
    public void BookshelfIsSolvedOnlyWhenSwapsSortTheBooks()
    {
        // The solved flag is static: a shelf solved before must not keep this unsolved one from playing.
        (BookUI.isCorrect, BookItem.isPlayingExchangeTween) = (true, false);
        BookUI sh = Ui<BookUI>(page.transform);
        var books = new List<BookItem>();
        // Slots are made in index order 1, 0, 3, 2, 4, so swapping books 0 and 1, then 2 and 3,
        // sorts them.
        foreach (int index in new[] { 1, 0, 3, 2, 4 })
        {
            MoveBookItem slot = Ui<MoveBookItem>(sh.transform);
            (slot.id, slot.index) = (800029 + index, index);
            BookItem book = Fill(Ui<BookItem>(slot.transform));
            (book.id, book.fadeTime) = (slot.id, 0.2f);
            sh.moveBook.Add(slot);
            sh.resetBookItemList.Add(book);
            books.Add(book);
        }
        Open();

        void Swap(int a, int b)
        {
            foreach (int i in new[] { a, b })
            {
                // Each click waits for the exchange tween flag to clear before the next, so the
                // two clicks of a swap do not overlap.
                Send(books[i], ExecuteEvents.pointerClickHandler);
                EngineLoop.RunUntil(() => !BookItem.isPlayingExchangeTween, 5f);
            }
        }
        Swap(0, 1);
        // After the first swap, the shelf's first child must be the slot of index 0.
        Assert.Equal(0, sh.transform.GetChild(0).GetComponent<MoveBookItem>().index);
        Assert.False(BookUI.isCorrect);
        Swap(2, 3);
        Assert.True(BookUI.isCorrect);
        Assert.True(DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("fiveBook").key);
    }

    [Fact]
    public void GlobeDrawerOpensOnlyWithEachBlockInItsOwnSlot()
    {
        GameController.manager.envInfo.curSection = 200004;
        new GameObject("Event101_100002_200004").AddComponent<FinishTask200002Event>(); // the room's listener that merges the blocks
        Globe g = Fill(Ui<Globe>(page.transform));
        g.blockInteraction.id = 800036;
        // The drawer is expected to end at this position once the puzzle is solved.
        g.target.localPosition = new Vector3(0f, -300f, 0f);
        var sprites = new List<Sprite>();
        for (int i = 0; i < 4; i++)
        {
            GlobeBlockItem block = Fill(Ui<GlobeBlockItem>(g.transform));
            Add<OnDragItem>(block);
            // Every block has its own 8 by 8 sprite, and all four slots share this one list, which
            // fills as the blocks are made.
            sprites.Add(block.blockImage.sprite = Sprite.Create(new Texture2D(8, 8), new Rect(0f, 0f, 8f, 8f), Vector2.zero));
            GlobeEmptySlot slot = Fill(Ui<GlobeEmptySlot>(g.transform));
            (slot.index, slot.blockItemSpriteList) = (i, sprites);
            g.blockItemList.Add(block);
            g.globeEmptySlotList.Add(slot);
        }
        Open();
        for (int i = 0; i < 4; i++) // the four blocks by the globe; E at each clicks it
        {
            ClickableObject block = new GameObject("GlobeBlock" + (i + 1)).AddComponent<ClickableObject>();
            block.id = 800215 + i;
            block.PointerClickDetailOperation();
        }
        Assert.True(EngineLoop.RunUntil(() => DataUtil.HasTool(1200108), 2f));
        // The four picked blocks are merged into tool 1200108, which must then be the only tool
        // held.
        Assert.Equal(new List<int> { 1200108 }, GameController.manager.userInfo.toolIdList);
        QA.dialogUI.AutoFinishDialog();
        // Using the merged tool on the globe adds 300587 and takes the tool away.
        g.blockInteraction.PointerUpOperation(QA.toolMan.toolInfoDict[1200108]);
        Assert.True(QA.taskMan.HasTaskId(300587) && !DataUtil.HasTool(1200108));

        // For each block in turn: begin drag, enter its slot, end drag, leave the slot.
        void Place(params int[] slots)
        {
            for (int i = 0; i < 4; i++)
            {
                Send(g.blockItemList[i], ExecuteEvents.beginDragHandler);
                Send(g.globeEmptySlotList[slots[i]], ExecuteEvents.pointerEnterHandler);
                Send(g.blockItemList[i], ExecuteEvents.endDragHandler);
                Send(g.globeEmptySlotList[slots[i]], ExecuteEvents.pointerExitHandler);
            }
        }
        // Blocks 0 and 1 swapped: every block returns unplaced (usedPos -1) and a dialog opens,
        // which is closed before the right placement.
        Place(1, 0, 2, 3);
        Wait(1f);
        Assert.All(g.blockItemList, b => Assert.Equal(-1, b.usedPos));
        QA.dialogUI.AutoFinishDialog();
        Place(0, 1, 2, 3);
        Assert.True(EngineLoop.RunUntil(() => QA.taskMan.HasTaskId(300246), 2f));
        // The drawer must end exactly at the target position set above.
        Assert.Equal(g.target.localPosition, g.slidingDrawer.transform.localPosition);
        Assert.True(DataUtil.GetMidMsgInfo<GlobeMidMsgInfo>("globe").isSpell);
    }
}
