/*
 * Exercises chapter-two puzzle pages. Each page component is added to a page from Page and filled
 * through TestGame.Fill with a factory that adds each needed child via Add, then shown with Open.
 * Tests drive the pages with clicks, with shipped tool ids dropped through Drop, and with pointer
 * or drag events sent by Send. They check task ids, page visibility and saved mid-message state.
 * Each test gets its own EventSystem object from the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Chapter-two puzzle pages, wired as their prefabs are, on the interface page stack of a fresh game.
public class ChapterTwoPuzzleTests : PageTest
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test runs with a newly made EventSystem
    /// object.
    /// </summary>
    public ChapterTwoPuzzleTests()
    {
        New("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>
    /// Puts the parent first; New(null, name) makes a root object.
    /// </summary>
    private GameObject New(Transform parent, string name = "") => New(name, parent);

    private T Ui<T>(Transform parent) where T : Component => Add<T>("", parent);

    /// <summary>
    /// Unlike a reflection fill done in place, each child here is created by Add with an empty name
    /// under the given parent.
    /// </summary>
    private T Fill<T>(T c) where T : Component => TestGame.Fill(c, (t, parent) => Add(t, "", parent));

    // The page component, filled, on a hidden page as ShowPage leaves it; Open shows it.
    private T OnPage<T>(string id) where T : Component => Fill(Ui<T>(Page(id).transform));

    /// <summary>
    /// Single-id form of the task check.
    /// </summary>
    private static bool Has(int task) => QA.taskMan.HasTaskId(task);

    // A shipped tool dropped on a shipped object: refused unless the object's row lists it.
    private static void Drop(int toolId, ClickableUI on) => on.PointerUpOperation(QA.toolMan.toolInfoDict[toolId]);

    [Fact]
    public void SigningTheGuestBookDropsTheMascotHeadAndOpensTheLostAndFound()
    {
        // A mascot root with two children is created by name; the second one starts hidden.
        Transform mascot = New(null, "ShaoNG_wj_pian_jiXiangWu").transform;
        GameObject[] parts = { New(mascot, "ShaoNG_wj_pian_jiXiangWu1"), New(mascot, "ShaoNG_wj_pian_jiXiangWu3") };
        parts[1].SetActive(false);
        RegisterBook book = OnPage<RegisterBook>("ChapterTwoRegisterBook");
        Open(book);

        // The button disables itself at once. Within 10 s, 300342 is held, the first mascot part
        // hides, the second shows, and the name image is fully opaque.
        Click(book.clickButton);
        Assert.False(book.clickButton.interactable);
        Assert.True(EngineLoop.RunUntil(() => Has(300342), 10f));
        Assert.True(!parts[0].activeSelf && parts[1].activeSelf && book.nameImage.color.a == 1f);
        LostAndFoundBox box = OnPage<LostAndFoundBox>("ChapterTwoLostAndFoundBox");
        // Sprite fields are not components, so no fill supplies them. Without a real sprite, the
        // later identity check would compare null with null.
        box.glassDoorOpenSprite = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero);
        Open(box);
        Assert.True(box.glassDoor.sprite == box.glassDoorOpenSprite && !box.glassClick.gameObject.activeSelf);
    }

    [Fact]
    public void HidingBehindTheDoorDuringTheChaseFinishesTask300363()
    {
        // Clicking the door without 10808 gives nothing; with 10808 held, the same click finishes
        // 300363.
        HideDoorObject door = New(null, "HideDoor").AddComponent<HideDoorObject>();
        door.PointerClickDetailOperation();
        Assert.False(Has(300363));
        QA.taskMan.AddTaskId(10808);
        door.PointerClickDetailOperation();
        Assert.True(Has(300363));
    }

    [Fact]
    public void ConsoleBoxPowersOnWhenTheWiresAreSwappedInto01234567()
    {
        gc.envInfo.curSection = 200011;
        MagneticBox mb = OnPage<MagneticBox>("ChapterTwoMagneticBox");
        // The box also gets an Image of its own.
        mb.gameObject.AddComponent<Image>();
        (mb.magneticBoxEmptySlotList, mb.magneticBoxInteractList, mb.blickObjList, mb.wirePosObjList) = (new(), new(), new(), new());
        // The four lists were replaced with empty ones, so they hold only the eight wires and
        // eight slot objects built here.
        for (int i = 0; i < 8; i++)
        {
            MagneticBoxInteract wire = Ui<MagneticBoxInteract>(mb.transform);
            wire.magnetic = mb;
            // Wire i is filled and stored at wireArr[i].
            mb.wireArr[i] = Fill(wire).transform;
            wire.gameObject.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(80f, 80f);
            mb.magneticBoxInteractList.Add(wire);
            mb.wirePosObjList.Add(New(mb.transform));
            // Slot(i) puts slot i at x = 100i + 100, so slot 0 is at x 100 and slot 7 at x 800.
            mb.wirePosObjList[i].transform.localPosition = Slot(i);
        }
        mb.imageDragging.gameObject.SetActive(false);
        mb.imageSwapping.gameObject.SetActive(false);
        Open(mb);

        // Slot(9) is at x 1000, beyond slot 7's x 800, so a drop there lands on no wire.
        static Vector3 Slot(int i) => new Vector3(100f * i + 100f, 100f, 0f);
        void Swap(int from, int to) // drags the wire in one slot onto the wire in another
        {
            // The wire is found by its current index, not by its list position, because swaps
            // change index.
            MagneticBoxInteract wire = mb.magneticBoxInteractList.Find(w => w.index == from);
            // The wire is pressed, the mouse moves to the target slot, one frame passes, and the
            // wire is released. The 0.6 s that follows lets the swap finish before the next drag.
            Send(wire, ExecuteEvents.pointerDownHandler);
            Input.SetMousePosition(Slot(to));
            EngineLoop.Frame(1f / 30f);
            Send(wire, ExecuteEvents.pointerUpHandler);
            Run(0.6f);
        }
        Swap(0, 9); // dropped on no wire: it goes back
        Assert.Equal(0, mb.magneticBoxInteractList[0].index);
        string moves = "104162535465"; // sorts 7,0,5,4,1,3,2,6 but for the last pair
        // The string is read as from/to digit pairs: "10" swaps slots 1 and 0, then "41" swaps 4
        // and 1, and so on.
        for (int i = 0; i < moves.Length; i += 2)
            Swap(moves[i] - '0', moves[i + 1] - '0');
        Assert.False(Has(300341) || mb.greenLight.activeSelf);
        // The last pair completes the order: 300341 is held, the green light is on, and a dialog
        // opens.
        Swap(7, 6);
        Assert.True(Has(300341) && mb.greenLight.activeSelf && QA.dialogUI.gameObject.activeSelf);
    }

    [Fact]
    public void BellRingsOnlyForWeekday3Hour4Minute3InManualModeAndTheBoxMirrorsIt()
    {
        gc.envInfo.curSection = 200011;
        BellBox box = OnPage<BellBox>("ChapterTwoBellBox");
        // Nine null sprites give the time sprite list nine entries to index.
        box.timeSpriteList.AddRange(new Sprite[9]);
        // The buckle shares the box's boxClose object and takes id 800278.
        BellBoxBuckle buckle = Ui<BellBoxBuckle>(box.transform);
        (buckle.boxClose, buckle.id) = (box.boxClose, 800278);
        buckle.gameObject.AddComponent<CanvasGroup>();
        Open(box);
        Drop(1200066, buckle); // the cutter
        // Cutting the buckle gives 300643 and hides boxClose.
        Assert.True(EngineLoop.RunUntil(() => Has(300643) && !box.boxClose.activeSelf, 2f));
        QA.dialogUI.AutoFinishDialog();

        Bell bell = OnPage<Bell>("ChapterTwoBell");
        bell.timeSpriteList.AddRange(new Sprite[9]);
        Open(bell);
        void Press(Button b, int times) => Enumerable.Range(0, times).ToList().ForEach(_ => Click(b));
        Click(bell.affirmBtn); // auto mode: red blink, and the panel ignores presses meanwhile
        Click(bell.toggleBtn);
        // The toggle press during the blink leaves modelText empty.
        Assert.Equal("", bell.modelText.text);
        // The red light goes off within 1 s; after 1.2 s more the toggle is pressed again.
        Assert.True(EngineLoop.RunUntil(() => !bell.redLightImage.enabled, 1f));
        Run(1.2f);
        Click(bell.toggleBtn);
        // Five week presses, four hour presses and two minute presses are refused.
        Press(bell.weekBtn, 5);
        Press(bell.hourBtn, 4);
        Press(bell.minuteBtn, 2);
        Click(bell.affirmBtn);
        Run(1.2f);
        Assert.False(Has(300348));
        // One more minute press makes the same confirm give 300348, and the page hides.
        Click(bell.minuteBtn);
        Click(bell.affirmBtn);
        Assert.True(Has(300348) && EngineLoop.RunUntil(() => !bell.gameObject.activeInHierarchy, 2f));
        // The ring's tip then asks for event G6_1, which the shipped rows let play once 300348 is done.
        gc.eventTriggerController.Init();
        Run(1.3f);
        QA.dialogUI.AutoFinishDialog();
        EngineLoop.Frame(1f / 30f);
        // One frame after the dialog, the box shows the localised "100003_game_14" text.
        Assert.Equal(I18NManager.instance.GetText("100003_game_14"), box.weekText.text);
    }

    [Fact]
    public void TapePlaysOnceNoTapeSegmentsCross()
    {
        gc.envInfo.curSection = 200012; // ZYP's tape: six nodes
        TapeTangle tape = OnPage<TapeTangle>("ChapterTwoTapeTangle");
        tape.gameObject.AddComponent<CanvasGroup>();
        tape.tapeRecorder.AddComponent<CanvasGroup>();
        (tape.rangeRectTrans.sizeDelta, tape.tapePositionDown.localPosition) = (new Vector2(1280f, 720f), new Vector3(0f, -100f, 0f));
        (tape.startNodeTrans.localPosition, tape.endNodeTrans.localPosition) = (new Vector3(1000f, 400f, 0f), new Vector3(200f, 400f, 0f));
        // Eight lines and six nodes are made; each node sits on its own Image.
        for (int i = 0; i < 8; i++)
        {
            Ui<TapeTangleLine>(tape.lineGroup);
            if (i < 6)
            {
                TapeTangleNode node = Ui<Image>(tape.nodeGroup).gameObject.AddComponent<TapeTangleNode>();
                node.tapeTangle = tape;
                Fill(node);
            }
        }
        Open(tape);
        QA.dialogUI.AutoFinishDialog();

        float[] to = { 800, 400, 500, 227, 700, 573, 500, 573, 700, 227, 400, 400 }; // a hexagon in tape order 0-2-3-5-1-4
        for (int i = 0; i < 6; i++)
        {
            Component node = tape.nodeGroup.GetChild(i);
            Send(node, ExecuteEvents.pointerDownHandler);
            // Each x, y pair is offset by half the screen size. Node 0, for example, is dropped at
            // (800 + width/2, 400 + height/2).
            Input.SetMousePosition(new Vector3(to[2 * i] + Screen.width / 2, to[2 * i + 1] + Screen.height / 2, 0f));
            EngineLoop.Frame(1f / 30f);
            Send(node, ExecuteEvents.pointerUpHandler);
            // canClick turns false only once the sixth node is dropped.
            Assert.Equal(i == 5, !tape.canClick);
        }
        QA.dialogUI.AutoFinishDialog();
        Assert.True(EngineLoop.RunUntil(() => tape.switchOn.activeSelf && !tape.switchOff.activeSelf, 8f));
        // When the switch turns on, the tape sits at the lowered position.
        Assert.Equal(tape.tapePositionDown.localPosition, tape.tapeInside.transform.localPosition);
        Run(1.2f); // the tape's dialog
        QA.dialogUI.AutoFinishDialog();
        Assert.True(EngineLoop.RunUntil(() => !tape.gameObject.activeInHierarchy, 5f));
        // After the page closes, the saved isFirstFinish flag is false.
        Assert.False(DataUtil.GetMidMsgInfo<TapeTangleMidMsgInfo>("tapeTangle").isFirstFinish);
    }

    [Fact]
    public void PianoLidSlidesOnlyAfterTheMelody03475()
    {
        Piano piano = OnPage<Piano>("ChapterTwoPiano");
        // The bezel is later expected to sit at this target position.
        piano.target.localPosition = new Vector3(0f, 300f, 0f);
        for (int i = 0; i < 9; i++)
        {
            // Nine keys are made, each given its list position as its index.
            piano.pianoKeyItemList.Add(Fill(Ui<PianoKeyItem>(piano.transform)));
            piano.pianoKeyItemList[i].index = i;
        }
        Open(piano);

        // Clicks one key for each digit, then waits 1.5 s.
        void Play(string notes)
        {
            foreach (char n in notes)
                Click(piano.pianoKeyItemList[n - '0']);
            Run(1.5f);
        }
        Play("03476");
        Assert.False(Has(300558));
        // The stray 1 played before 03475 does not stop the melody from counting.
        Play("103475");
        Assert.True(Has(300558));
        // The bezel slides to the target, and the "piano" key is set.
        Assert.Equal(piano.target.localPosition, piano.bezel.transform.localPosition);
        Assert.True(DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("piano").key);
    }

    [Fact]
    public void MusicBoxCrankWorksOnlyWithThreeFiguresAndThenOpensTheBezel()
    {
        gc.envInfo.curSection = 200012;
        MusicBox mb = OnPage<MusicBox>("ChapterTwoMusicBox");
        MusicBoxHandle handle = mb.handleClickableUI;
        (mb.id, handle.id, handle.handleList) = (800286, 800287, new List<Image> { mb.zcyImage, mb.wyImage });
        for (int i = 0; i < 3; i++)
            mb.musicBoxCharacters.Add(Ui<MusicBoxCharacter>(mb.transform));
        Open(mb);

        Click(handle); // no figures yet: the crank's shipped tip
        QA.dialogUI.AutoFinishDialog();
        // With two figures dropped, the crank gives neither 300560 nor 300561.
        foreach (int figure in new[] { 1200062, 1200070 })
            Drop(figure, mb);
        Click(handle);
        QA.dialogUI.AutoFinishDialog();
        Run(2f);
        Assert.False(Has(300560) || Has(300561));
        // The third figure gives 300560; cranking then gives 300523 within 15 s, opens the bezel,
        // and saves three puppet ids.
        Drop(1200074, mb);
        Assert.True(Has(300560));
        Click(handle);
        Assert.True(EngineLoop.RunUntil(() => Has(300523), 15f) && mb.bezelOpen.activeSelf && !mb.bezelClose.activeSelf);
        Assert.Equal(3, DataUtil.GetMidMsgInfo<MusicBoxMidMsgInfo>("musicBox").puppetIdList.Count);
    }

    [Fact]
    public void LightBoxPowersOnOnlyWhenTheLeftVoltageIsTwiceTheRight()
    {
        gc.envInfo.curSection = 200013;
        LightBox lb = OnPage<LightBox>("ChapterTwoLightBox");
        List<ElectricSwitchItem> items = lb.electricSwitchItemList;
        // Five switch items are made, each with its index and a drag handler.
        for (int i = 0; i < 5; i++)
        {
            items.Add(Fill(Ui<ElectricSwitchItem>(lb.transform)));
            items[i].index = i;
            items[i].gameObject.AddComponent<OnDragItem>();
        }
        // The interaction area takes id 800297.
        lb.switchInteractionArea.id = 800297;
        Open(lb);
        // Item 2 starts hidden.
        Assert.False(items[2].gameObject.activeSelf);

        Drop(1200073, lb.switchInteractionArea); // the spare switch
        Run(1.2f);
        QA.dialogUI.AutoFinishDialog();
        Click(lb.switchBtn); // 2+2+3 against (1+1)*2
        // A wrong sum turns on the red light and gives no task.
        Assert.True(lb.redLight.gameObject.activeSelf && !Has(300359));
        Run(0.6f);
        // Beginning a drag on item 3, entering item 0 and ending the drag moves the switches,
        // changing the sums from those at 505 to those at 512.
        Send(items[3], ExecuteEvents.beginDragHandler);
        Send(items[0], ExecuteEvents.pointerEnterHandler);
        Send(items[3], ExecuteEvents.endDragHandler);
        Run(1f);
        Click(lb.switchBtn); // 1+2+3 against (2+1)*2
        // The right sum gives 300359, turns on the green light and sets the "lightBox" key.
        Assert.True(Has(300359) && lb.greenLight.gameObject.activeSelf);
        Assert.True(DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("lightBox").key);
    }

    [Fact]
    public void TheaterPlaysItsFourActsOnceTheTapeIsIn()
    {
        gc.envInfo.curSection = 200013;
        TheaterUp up = OnPage<TheaterUp>("ChapterTwoTheater");
        Transform t = up.transform;
        // The loop makes seven stage positions, five screen cards and three backgrounds.
        for (int i = 0; i < 7; i++)
        {
            up.stagePosList.Add(New(t).transform);
            if (i < 5)
                up.screenCardList.Add(New(t));
            if (i < 3)
                up.stageBgList.Add(New(t));
        }
        TheaterBottom bottom = Ui<TheaterBottom>(t);
        // One ScrollRect on the scroll view is shared by the bottom and the top.
        bottom.scrollRect = up.scrollRect = up.theaterScrollView.gameObject.AddComponent<ScrollRect>();
        Fill(bottom);
        TheaterTapeInteraction slot = Fill(Ui<TheaterTapeInteraction>(t));
        // The tape slot holds one tape item and takes id 800299.
        slot.theaterTapeItemList = new List<TheaterTapeItem> { Fill(Ui<TheaterTapeItem>(t)) };
        slot.id = 800299;
        Open(up);
        // The using declaration disposes faults when the test ends; it must stay empty through
        // every act.
        using var faults = new Faults();
        QA.dialogUI.ShowDialog(500396); // a narrated line, before any role has spoken
        // The narrated line must be finished within 20 s.
        Assert.True(Play(() => gc.envInfo.finishedDialogIdList.Contains(500396), 20f));

        Drop(1200075, slot); // the theater tape
        Assert.True(EngineLoop.RunUntil(() => Has(300567), 5f));
        Click(bottom.openBtn);
        Assert.True(EngineLoop.RunUntil(() => !up.moveArrowsObj.activeSelf, 5f)); // the acts begin
        Assert.True(Play(() => up.moveArrowsObj.activeSelf, 400f)); // and give the arrows and the backpack back after the fourth
        Assert.True(GameUI.instance.ShowBackpackBtn);
        // 300389 is not given when the acts end; it comes only after the page is hidden, along
        // with dialog 500407.
        Assert.False(Has(300389));
        gc.interfaceUIManager.HidePage("ChapterTwoTheater");
        Assert.True(EngineLoop.RunUntil(() => Has(300389), 2f));
        Assert.Contains(500407, gc.envInfo.finishedDialogIdList);
        Assert.Empty(faults);
    }
}
