/*
 * Drives the chapter locks end to end. Each test builds a lock page from bare GameObjects, wiring
 * only the fields its component reads, then opens it. It then enters wrong and right codes through
 * clicks, pointer events, wheel steps or tools. Every input is followed by a fixed Run or a
 * bounded EngineLoop.RunUntil before the asserts read task ids, dialog state, message flags and
 * which open or closed face is shown. WheelLock and Dial give the symbol box, toolbox and PPBox
 * tests one shared shape of wheel lock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LockPuzzleTests : PageTest
{
    /// <summary>
    /// xUnit makes a new class instance for each test, so this one PointerEventData is shared by
    /// all the clicks, presses and releases within a single test only.
    /// </summary>
    private readonly PointerEventData pointer = new PointerEventData(EventSystem.current);

    /// <summary>
    /// The open and closed faces get a CanvasGroup; the tests read only their activeSelf
    /// afterwards.
    /// </summary>
    private GameObject Box(string name, Transform parent) => Add<CanvasGroup>(name, parent).gameObject;

    private TipUI Tip(Transform parent)
    {
        // The tip gets its own CanvasGroup and an empty item list before its page opens; the tests
        // later check only that its object is active.
        TipUI tip = Add<TipUI>("TipUI", parent);
        (tip.cg, tip.tipItemList) = (tip.gameObject.AddComponent<CanvasGroup>(), new List<TipItem>());
        return tip;
    }

    /// <summary>
    /// Sends the click straight to the component's object through ExecuteEvents, with no raycast in
    /// between.
    /// </summary>
    private new void Click(Component c) => ExecuteEvents.Execute(c.gameObject, pointer, ExecuteEvents.pointerClickHandler);

    // A wheel lock; each wheel's digit strip is 12 slots of 100.
    private T WheelLock<T>(string id, int wheels) where T : PasswordLock
    {
        // The lock sits under the page named by id; wheel i is linked back to the lock with index
        // i and moves the RectTransform of its Digits image.
        T lk = Add<T>("Lock", Page(id).transform);
        for (int i = 0; i < wheels; i++)
        {
            PasswordInteract w = Add<PasswordInteract>("Wheel" + i, lk.transform);
            (w.passwordLock, w.index, w.imageTrans) = (lk, i, Add<Image>("Digits", w.transform).rectTransform);
            // The mouse drag in SymbolBoxOpensAt5264 moves 100 pixels, one slot of this strip.
            w.imageTrans.sizeDelta = new Vector2(100f, 1200f);
        }
        return lk;
    }

    // The wheels' arrow buttons, one step at a time: wheel i turns steps[i].
    private static void Dial(PasswordLock lk, params int[] steps)
    {
        // Each s is walked toward zero by Math.Sign(s): Dial(lk, -3, -1, 0, 2) gives wheel 0 three
        // MoveDown calls and wheel 1 one, skips wheel 2, and gives wheel 3 two MoveUp calls. The
        // wheels are read from the lock's passwordInteractArr, which WheelLock never assigns, and
        // every caller has opened the lock first.
        for (int i = 0; i < steps.Length; i++)
            for (int s = steps[i]; s != 0; s -= Math.Sign(s))
            {
                if (s > 0)
                    lk.passwordInteractArr[i].MoveUp();
                else
                    lk.passwordInteractArr[i].MoveDown();
                // Each single step is followed by 0.3 s of run time before the next press, so
                // Dial(lk, -4, -2, 2) takes 8 × 0.3 = 2.4 s.
                Run(0.3f);
            }
    }

    [Fact]
    public void WatchBoxOpensAt307()
    {
        // The combination lock sits inside the closed box, whose hiding is asserted at the end,
        // and the paper sits inside the open box.
        WatchBox wb = Add<WatchBox>("WatchBox", Page("WatchBox").transform);
        (wb.clickMask, wb.box, wb.openBox) = (New("ClickMask", wb.transform), Add<CanvasGroup>("Box", wb.transform), Add<CanvasGroup>("OpenBox", wb.transform));
        (wb.paperImage, wb.tipUI) = (Add<Image>("Paper", wb.openBox.transform), Tip(wb.transform));
        PasswordLockObsolete lk = wb.combinationLock = Add<PasswordLockObsolete>("Lock", wb.box.transform);
        // The code is set on the lock itself, and each of the three dials below gets ten items
        // named 0 to 9 under its content.
        lk.password = "307";
        for (int d = 0; d < 3; d++)
        {
            PasswordLockRoulette dial = Add<PasswordLockRoulette>("Dial" + d, lk.transform);
            (dial.content, dial.item, dial.lerpTime) = (New("Content", dial.transform).transform, new List<GameObject>(), 10f);
            for (int n = 0; n < 10; n++)
                dial.item.Add(New(n.ToString(), dial.content));
            lk.passwordLockRouletteList.Add(dial);
        }
        Open(wb);

        // Three steps up on dial 0 alone, with a second to settle, leave the lock shut. isOpen
        // becomes true only after dial 2 also turns three steps down; dial 1 never moves.
        for (int i = 0; i < 3; i++)
            lk.passwordLockRouletteList[0].MoveUp();
        Run(1f);
        Assert.False(lk.isOpen);
        for (int i = 0; i < 3; i++)
            lk.passwordLockRouletteList[2].MoveDown();
        Run(1f);
        Assert.True(lk.isOpen);
        // The further 2.5 s lets the opening run on until the watchBox flag is set, the closed box
        // is hidden, the paper is a raycast target and the tip is shown.
        Run(2.5f);
        Assert.True(DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("watchBox").key);
        Assert.True(!wb.box.gameObject.activeSelf && wb.paperImage.raycastTarget && wb.tipUI.gameObject.activeSelf);
    }

    [Fact]
    public void DirectionLockOpensAt5273AndResetsOnAWrongCode()
    {
        // Four digit transforms and eight direction buttons; Enter clicks the Pos button of the
        // direction with the given index 0 to 7.
        PasswordLocker lk = Add<PasswordLocker>("Locker", Page("PasswordLocker").transform);
        (lk.lockerOpen, lk.lockerClose, lk.handleSelectGroupObj) = (New("Open", lk.transform), Box("Close", lk.transform), New("Handle", lk.transform));
        (lk.tipUI, lk.passwordLockerCenter, lk.buttonRightX) = (Tip(lk.transform), Add<PasswordLockerCenter>("Center", lk.transform), 50f);
        (lk.buttonTransArr, lk.btnScale) = (new Transform[4], new BtnScale[8]);
        for (int i = 0; i < 4; i++)
            lk.buttonTransArr[i] = New("Digit" + i, lk.transform).transform;
        for (int i = 0; i < 8; i++)
        {
            BtnScale b = lk.btnScale[i] = Add<BtnScale>("Direction" + i, lk.transform);
            (b.passwordLocker, b.index, b.posBtn) = (lk, i, Add<Button>("Pos", b.transform));
            New("Point", b.posBtn.transform);
        }
        Open(lk);

        // Enter clicks one direction per digit and runs 2.1 s after each, so a four-digit entry
        // spends 8.4 s before the next assert.
        void Enter(params int[] code)
        {
            foreach (int d in code)
            {
                Click(lk.btnScale[d].posBtn);
                Run(2.1f);
            }
        }
        // Entering 5, 2, 7, 4 is wrong. After a further 1.6 s, task 300384 is absent and the
        // fourth digit's x is back at 0.
        Enter(5, 2, 7, 4);
        Run(1.6f);
        Assert.False(QA.taskMan.HasTaskId(300384));
        Assert.Equal(0f, lk.buttonTransArr[3].localPosition.x);
        // faults is created only now, so it must stay empty through the right code and the opening
        // that follows.
        using var faults = new Faults();
        Enter(5, 2, 7, 3, 0); // a direction picked after the code takes no fifth digit
        // The task can come up to 5 s after the last click, so it is polled with RunUntil rather
        // than checked at once.
        Assert.True(EngineLoop.RunUntil(() => QA.taskMan.HasTaskId(300384), 5f));
        Assert.True(lk.lockerOpen.activeSelf && !lk.lockerClose.activeSelf && gc.dialogUI.gameObject.activeSelf);
        Assert.Empty(faults);
    }

    [Fact]
    public void SymbolBoxOpensAt5264()
    {
        // Four wheels with closed and open faces and a tip; the code is entered by wheel buttons
        // and then one mouse drag.
        SymbolBoxPassword lk = WheelLock<SymbolBoxPassword>("SymbolBox", 4);
        (lk.boxClose, lk.boxOpen, lk.tipUI) = (Box("Close", lk.transform), Box("Open", lk.transform), Tip(lk.transform));
        Open(lk);

        // Six button steps take 1.8 s, and with 1.2 s more task 300383 is still absent before the
        // drag.
        Dial(lk, -3, -1, 0, 2);
        Run(1.2f);
        Assert.False(QA.taskMan.HasTaskId(300383));
        // The last wheel's last step by mouse: a drag up of one slot's height on the screen.
        GameObject wheel = lk.passwordInteractArr[3].gameObject;
        // Pointer down at (960, 540), then 0.1 s of frames with the mouse at y 640, then pointer
        // up, so the wheel sees the mouse move between its down and up events.
        Input.SetMousePosition(new Vector3(960f, 540f, 0f));
        ExecuteEvents.Execute(wheel, pointer, ExecuteEvents.pointerDownHandler);
        Input.SetMousePosition(new Vector3(960f, 640f, 0f));
        Run(0.1f);
        ExecuteEvents.Execute(wheel, pointer, ExecuteEvents.pointerUpHandler);
        // The 1.2 s lets the wheel finish its step before the task and the open face are checked.
        Run(1.2f);
        Assert.True(QA.taskMan.HasTaskId(300383));
        Assert.True(lk.boxOpen.activeSelf && !lk.boxClose.activeSelf);
    }

    [Fact]
    public void ZjjBoxOpensOnOrder3120AndHintsEveryThirdFailure()
    {
        // The box reads its four buttons through one HandleSelectUI row; each button is a Button
        // on an Image, stored in buttonArr and listed in the row's posGoList.
        ZJJBox box = Add<ZJJBox>("ZJJBox", Page("ZJJBox").transform);
        (box.boxClose, box.boxOpen, box.tipUI) = (Box("Close", box.transform), Box("Open", box.transform), Tip(box.transform));
        box.handleSelectGroup = Add<HandleSelectGroup>("Handle", box.transform);
        HandleSelectUI row = Add<HandleSelectUI>("Row", box.handleSelectGroup.transform);
        (box.handleSelectGroup.handleSelectUIList, row.posGoList, box.outlineImageList) = (new List<HandleSelectUI> { row }, new List<GameObject>(), new List<Image>());
        for (int i = 0; i < 4; i++)
            row.posGoList.Add((box.buttonArr[i] = Add<Image>("Button" + i, box.transform).gameObject.AddComponent<Button>()).gameObject);
        Open(box);

        // Press clicks the buttons in the given order with no wait between clicks, then runs 0.6 s
        // before the next assert.
        void Press(params int[] order)
        {
            foreach (int i in order)
                Click(box.buttonArr[i]);
            Run(0.6f);
        }
        // Two wrong orders leave the dialog closed. The third wrong order opens it without adding
        // task 300381, so the hint comes on the third failure.
        Press(0, 1, 2, 3);
        Press(3, 1, 0, 2);
        Assert.False(gc.dialogUI.gameObject.activeSelf);
        Press(1, 2, 3, 0);
        Assert.False(QA.taskMan.HasTaskId(300381));
        Assert.True(gc.dialogUI.gameObject.activeSelf);
        // Five presses whose last four are 3, 1, 2, 0 still open the box, so a stray leading press
        // does not spoil a correct order after it.
        Press(3, 3, 1, 2, 0);
        Assert.True(QA.taskMan.HasTaskId(300381));
        // The open face is checked only after a further 0.6 s, once the task is already added.
        Run(0.6f);
        Assert.True(box.boxOpen.activeSelf && !box.boxClose.activeSelf);
    }

    [Fact]
    public void ToolboxOpensAt518()
    {
        // Three wheels: the first Dial's eight steps leave the code unsolved, and one more step up
        // on wheel 2 completes it.
        ToolboxPassword lk = WheelLock<ToolboxPassword>("Toolbox", 3);
        (lk.boxClose, lk.boxOpen, lk.tipUI) = (Box("Close", lk.transform), Box("Open", lk.transform), Tip(lk.transform));
        Open(lk);

        Dial(lk, -4, -2, 2);
        // No extra Run comes first here; Dial's own 0.3 s after its last step is the only wait
        // before the task check.
        Assert.False(QA.taskMan.HasTaskId(300375));
        Dial(lk, 0, 0, 1);
        Assert.True(QA.taskMan.HasTaskId(300375) && gc.dialogUI.gameObject.activeSelf);
        // The open face and tip are checked 1.2 s after the task and dialog.
        Run(1.2f);
        Assert.True(lk.boxOpen.activeSelf && !lk.boxClose.activeSelf && lk.tipUI.gameObject.activeSelf);
    }

    [Fact]
    public void PpBoxOpensAt138AndShowsTheInside()
    {
        // The builder registered for the ChapterThreePPBox path returns a page with a CanvasGroup
        // and Inside and Close children. These are the only parts the asserts read once that page
        // is on top.
        EngineLoop.RegisterAsset("Prefab/Pages/InterfaceUI/ChapterThreePPBox", () =>
        {
            PPBox asset = new GameObject("ChapterThreePPBox").AddComponent<PPBox>();
            asset.gameObject.AddComponent<CanvasGroup>();
            (asset.boxInside, asset.boxClose) = (new GameObject("Inside"), new GameObject("Close"));
            asset.boxInside.transform.parent = asset.boxClose.transform.parent = asset.transform;
            return asset.gameObject;
        });
        PPBoxPassword lk = WheelLock<PPBoxPassword>("PPBoxLock", 3);
        Open(lk);

        // The full turn of wheel 0 does not solve the lock: task 300453 stays absent until wheel
        // 2's one extra step.
        Dial(lk, -3, -2, 2);
        Dial(lk, 10); // a full turn up, past 9, comes back to 1
        Assert.False(QA.taskMan.HasTaskId(300453));
        Dial(lk, 0, 0, 1);
        Run(1f);
        // One second after solving, the lock page is inactive in the hierarchy. The top of
        // activePageStack is then the ChapterThreePPBox page, with its inside shown and its closed
        // face hidden.
        Assert.True(QA.taskMan.HasTaskId(300453) && !lk.gameObject.activeInHierarchy);
        KeyValuePair<string, GameObject> top = gc.interfaceUIManager.activePageStack.Peek();
        PPBox inside = top.Value.GetComponent<PPBox>();
        Assert.Equal("ChapterThreePPBox", top.Key);
        Assert.True(inside.boxInside.activeSelf && !inside.boxClose.activeSelf);
    }

    [Fact]
    public void ElectronicLockTakesOnly1200092AndTheSafeTakesTheEnvelope()
    {
        // faults spans the whole test: the lock, the page being left mid-blink, and the safe.
        using var faults = new Faults();
        (gc.envInfo.curChapter, gc.envInfo.curSection) = (100004, 200015);
        // TestGame.Fill builds the lock's parts with the given factory, each an added child named
        // after its type.
        ElectronicLock lk = TestGame.Fill(Add<ElectronicLock>("Lock", Page("ChapterThreeElectronicLock").transform), (t, p) => Add(t, t.Name, p));
        lk.id = 800501;
        // Both lights start off, so a green light seen later comes from the tool use.
        lk.redLightObj.SetActive(false);
        lk.greenLightObj.SetActive(false);
        Open(lk);
        Send(lk, ExecuteEvents.pointerEnterHandler);
        // Tools 1200091 and 1200086 are put straight into the tool list. 1200092 is gained only
        // through the pliers click, which also hides the pliers object.
        foreach (int tool in new[] { 1200091, 1200086 })
            gc.userInfo.toolIdList.Add(tool);
        ClickableObject pliers = New("Pliers").AddComponent<ClickableObject>(); // by the lock in the room; E at it clicks it
        pliers.id = 800597;
        pliers.PointerClickDetailOperation();
        Assert.True(DataUtil.HasTool(1200092) && !pliers.gameObject.activeSelf);

        // The wrong tool 1200091 is used. After the page is switched off and on and 1.5 s more
        // pass, the tool is still held, the green light is off and the door is still shown.
        lk.PointerUpOperation(QA.toolMan.toolInfoDict[1200091]);
        Run(0.5f);
        lk.transform.parent.gameObject.SetActive(false); // the page is left during the red blink and opened again
        lk.transform.parent.gameObject.SetActive(true);
        Run(1.5f);
        Assert.True(DataUtil.HasTool(1200091) && !lk.greenLightObj.activeSelf && lk.doorImage.gameObject.activeSelf);
        // The right tool 1200092 is used up: the task is added, the tool leaves the inventory, the
        // green light comes on and the door image goes.
        lk.PointerUpOperation(QA.toolMan.toolInfoDict[1200092]);
        Run(2f);
        Assert.True(QA.taskMan.HasTaskId(300533) && !DataUtil.HasTool(1200092));
        Assert.True(lk.greenLightObj.activeSelf && !lk.doorImage.gameObject.activeSelf);

        // The safe is filled the same way, and its door image starts hidden.
        SafeBox safe = TestGame.Fill(Add<SafeBox>("Safe", Page("ChapterThreeSafeBox").transform), (t, p) => Add(t, t.Name, p));
        safe.id = 800502;
        safe.doorImage.gameObject.SetActive(false);
        Open(safe);
        // Using 1200086 on the safe adds task 300408 and consumes the tool at once. The page stack
        // then empties within 8 s and the safeBox flag is set.
        safe.PointerUpOperation(QA.toolMan.toolInfoDict[1200086]);
        Assert.True(QA.taskMan.HasTaskId(300408) && !DataUtil.HasTool(1200086));
        Assert.True(EngineLoop.RunUntil(() => gc.interfaceUIManager.activePageStack.Count == 0, 8f));
        Assert.True(DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("safeBox").key);
        Assert.Empty(faults);
    }

    [Fact]
    public void ElectricBrakeLightsOnlyWithTheWiresIn1234()
    {
        using var faults = new Faults();
        (gc.envInfo.curChapter, gc.envInfo.curSection) = (100004, 200016);
        // DoorON and ElectricBrakeLight with its inactive Bulb child sit at the scene root,
        // outside the page; the final assert reaches the Bulb through GameObject.Find.
        New("DoorON", null).AddComponent<Image>();
        New("Bulb", New("ElectricBrakeLight", null).transform).SetActive(false);
        ElectricBrake brake = Add<ElectricBrake>("Brake", Page("ChapterThreeElectricBrake").transform);
        Transform t = brake.transform;
        (brake.door, brake.wirePlace, brake.click2) = (Add<Image>("Door", t), New("WirePlace", t), New("Click2", t));
        (brake.writeHandleSelectGroup, brake.doorHandleSelectGroup, brake.wires) = (New("WireHandles", t), New("DoorHandles", t), new List<GameObject>());
        // One Highlight image serves as backgroundImage for the door, the lever, the red wire and
        // all four slots.
        Image highlight = Add<Image>("Highlight", t);
        ElectricBrakeDoor door = Add<Image>("BoxDoor", t).gameObject.AddComponent<ElectricBrakeDoor>();
        (door.id, door.backgroundImage) = (800504, highlight);
        ElectricBrakeSwitch lever = Add<ElectricBrakeSwitch>("Lever", t);
        (lever.id, lever.backgroundImage, lever.fire) = (800505, highlight, New("Fire", t));
        lever.fire.SetActive(false);
        WireRed red = Add<WireRed>("4", t); // the red wire is wire 4
        (red.id, red.backgroundImage, red.wirePlace) = (800506, highlight, brake.wirePlace);
        // Slots 0 to 3 get ids 800507 to 800510. Slots 0, 1 and 2 start with children named 2, 1
        // and 3, and slot 3 starts empty.
        var slots = new WireClickItem[4];
        for (int i = 0; i < 4; i++)
        {
            slots[i] = Add<WireClickItem>("Slot" + i, t);
            (slots[i].id, slots[i].backgroundImage, slots[i].wirePlace) = (800507 + i, highlight, brake.wirePlace);
            brake.wires.Add(slots[i].gameObject);
        }
        foreach ((int slot, string wire) in new[] { (0, "2"), (1, "1"), (2, "3") })
            New(wire, slots[slot].transform);
        Open(brake);

        // Press clicks and waits 1.1 s by default. The first lever pull waits 3 s so the failed
        // attempt plays out before the task check.
        void Press(ClickableUI c, float wait = 1.1f)
        {
            Click(c);
            Run(wait);
        }
        // Opening the door hides it and shows the wire handles.
        Press(door);
        Assert.True(!door.gameObject.activeSelf && brake.writeHandleSelectGroup.activeSelf);
        Press(lever, 3f); // wires 2-1-3: sparks
        Assert.False(QA.taskMan.HasTaskId(300503));
        // The red wire and four slot clicks reorder the wires. GetAnswer is checked true, with
        // click2 shown, before the lever is pulled again.
        Press(red);
        Press(slots[3]);
        Press(slots[0]);
        Press(slots[1]);
        Press(slots[0]);
        Assert.True(brake.GetAnswer() && brake.click2.activeSelf);
        Press(lever);
        // After the right order, the lever adds task 300503 within 5 s and the Bulb under
        // ElectricBrakeLight turns active.
        Assert.True(EngineLoop.RunUntil(() => QA.taskMan.HasTaskId(300503), 5f));
        Assert.True(GameObject.Find("ElectricBrakeLight").transform.GetChild(0).gameObject.activeSelf);
        Assert.Empty(faults);
    }

    [Fact]
    public void KeypadOpensAfterHoldingKey4ForThreeTicksInOneHold()
    {
        // The keypad has only key 4, with index 4; red and green lights and a knob transform
        // complete the locker.
        GameObject page = Page("ChapterThreeXJLocker");
        XJLocker lk = Add<XJLocker>("Locker", page.transform);
        (lk.redLight, lk.greenLight, lk.knobTrans) = (New("Red", lk.transform), New("Green", lk.transform), New("Knob", lk.transform).transform);
        XJLockerNumber key = Add<Image>("Key4", lk.transform).gameObject.AddComponent<XJLockerNumber>();
        (key.locker, key.index, key.backgroundImage) = (lk, 4, key.GetComponent<Image>());
        Open(lk);

        // The first 3.2 s hold is released and a new hold starts. 3.2 s into the second hold, task
        // 300421 is still absent. The second hold is never released, and the task then comes
        // within 3 s more.
        ExecuteEvents.Execute(key.gameObject, pointer, ExecuteEvents.pointerDownHandler);
        Run(3.2f);
        ExecuteEvents.Execute(key.gameObject, pointer, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(key.gameObject, pointer, ExecuteEvents.pointerDownHandler);
        Run(3.2f);
        Assert.False(QA.taskMan.HasTaskId(300421));
        Assert.True(EngineLoop.RunUntil(() => QA.taskMan.HasTaskId(300421), 3f));
        // After the task, the page object itself goes inactive within 4 s.
        Assert.True(EngineLoop.RunUntil(() => !page.activeSelf, 4f));
    }
}
