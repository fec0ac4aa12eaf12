/*
 * Exercises chapter-one object pages by building each page's components in code on a
 * GameController, then driving them with clicks, tool drops and engine time, and checking task ids
 * and saved page state. Fill, Child and Part give new components the child objects that a saved
 * prefab would already hold. Fill walks a component's own public fields, and Child makes each
 * missing child object and fills it in turn when its type comes from the game's own assembly. Part
 * combines the two to make a ClickableUI with an id. gc, New, Page, Open, Click, Run and Play are
 * inherited from PageTest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UI.HappyGameConsole;
using UI.ShipModel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Chapter-one object pages on the example's GameController prefab.
public class ChapterOneGameTests : PageTest
{
    // The component's unset object fields as a saved prefab has them: a UI child each, three for a list.
    private T Fill<T>(T c) where T : Component
    {
        // DeclaredOnly limits the walk to fields declared on the component's own type, so
        // inherited public fields and non-public fields keep whatever value they already had.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            // For a generic field, t is its first type argument, so List<GameObject> gives
            // GameObject; for any other field, t is the field type itself.
            Type t = f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
            // A Material field is given a new material here even if it already held one.
            if (f.FieldType == typeof(Material))
                f.SetValue(c, new Material((Shader)null));
            else if (f.FieldType.IsGenericType && typeof(IList).IsAssignableFrom(f.FieldType))
            {
                // Any list the field held is replaced by a new empty list of the field's own type.
                var list = (IList)Activator.CreateInstance(f.FieldType);
                // Three children are added only when the element type is defined in the assembly
                // that defines UnityEngine.Object; lists of game types or value types stay empty.
                for (int i = 0; i < 3 && t.Assembly == typeof(Object).Assembly; i++)
                    list.Add(Child(t, c));
                f.SetValue(c, list);
            }
            else if ((t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) && !(f.GetValue(c) is Object o && o != null))
                f.SetValue(c, Child(t, c));
        }
        return c;
    }

    /// <summary>
    /// Makes one object named after the requested type under the parent and gives it an Image
    /// before any other component is added.
    /// </summary>
    private object Child(Type t, Component parent)
    {
        GameObject go = New(t.Name, parent.transform);
        go.AddComponent<Image>();
        // A GameObject field needs no component, so k stays null. A component that is already
        // present, such as the Image just added or the Transform, is reused instead of being added
        // a second time.
        Component k = t == typeof(GameObject) ? null : go.GetComponent(t) != null ? go.GetComponent(t) : go.AddComponent(t);
        // Only components from GameController's assembly are filled in turn, so nested game
        // scripts also get their children. Unity and UI components are returned as they are.
        return k == null ? go : k.GetType().Assembly == typeof(GameController).Assembly ? Fill(k) : k;
    }

    /// <summary>
    /// The new component is filled before its id is set, and Fill leaves int fields untouched.
    /// </summary>
    private T Part<T>(Transform parent, int id) where T : ClickableUI
    {
        T c = Fill(New(typeof(T).Name, parent).AddComponent<T>());
        c.id = id;
        return c;
    }

    /// <summary>
    /// Every listed id must be held by the task manager; with no ids, All returns true.
    /// </summary>
    private static bool Has(params int[] tasks) => tasks.All(QA.taskMan.HasTaskId);

    [Fact]
    public void KitchenEventB3EndsOnlyOnceMomsLineIsRead()
    {
        // The event table is initialised before B3 is handled; the objects made below carry the
        // names the kitchen event is run with.
        gc.eventTriggerController.Init();
        New("Main Camera").AddComponent<Camera>(); // the kitchen's scene objects
        New("EventB3ZCHCook").AddComponent<Spine.Unity.SkeletonAnimation>();
        New("KitchenEffectPos");
        // 390100 is already held when B3 is handled.
        QA.taskMan.AddTaskId(390100);
        QA.eventTriggerCtrl.HandleEventWithId("B3");
        Assert.True(EngineLoop.RunUntil(() => QA.dialogUI.gameObject.activeSelf, 5f));
        // After one more second the event is still running and 390105 is not yet held, so the
        // event does not end on its own.
        Run(1f);
        Assert.True(QA.eventTriggerCtrl.isInEvent && !Has(390105));
        // Play advances for up to 30 s until 390105 is held; only after that does isInEvent turn
        // false.
        Assert.True(Play(() => Has(390105), 30f));
        Assert.False(QA.eventTriggerCtrl.isInEvent);
    }

    [Fact]
    public void ConsoleTakesTapeOnlyOnceTheNoteIsPeeledOnDayThreeAndHoldsTwoBatteries()
    {
        Transform page = Page("ChapterOneBadGameConsole").transform;
        (BadGameConsoleNote note, GameScreen screen, GameBatteryBox box) = (Part<BadGameConsoleNote>(page, 800144), Part<GameScreen>(page, 800258), Part<GameBatteryBox>(page, 800206));
        (ToolInfo tape, ToolInfo b1, ToolInfo b2) = (QA.toolMan.toolInfoDict[1200031], QA.toolMan.toolInfoDict[1200009], QA.toolMan.toolInfoDict[1200010]);
        // In section 200003, peeling the note and dropping the tape gives neither 300304 nor
        // 300313.
        gc.envInfo.curSection = 200003;
        Open(page.gameObject);

        Click(note);
        screen.PointerUpOperation(tape);
        Assert.False(Has(300304) || Has(300313));
        // The same two steps repeated in section 200004 give both tasks and set both flags in the
        // saved "gameConsole" state.
        gc.envInfo.curSection = 200004;
        Click(note);
        screen.PointerUpOperation(tape);
        var state = DataUtil.GetMidMsgInfo<GameConsoleMidMsgInfo>("gameConsole");
        Assert.True(Has(300304, 300313) && state.handleNote && state.handleGameScreen);
        // The check compares the tape's alpha with exactly 1, so the fade must reach full alpha
        // within 5 s.
        Assert.True(EngineLoop.RunUntil(() => screen.scotchTapeCanvasGroup.alpha == 1f, 5f));

        // b1 is dropped twice. The third drop is refused, leaving a count of 2, the list b1 then
        // b2 in drop order, and canClick false.
        foreach (ToolInfo b in new[] { b1, b2, b1 })
            box.PointerUpOperation(b);
        Assert.True(Has(300595) && state.batteryCount == 2 && !box.canClick);
        Assert.Equal(new List<int> { b1.id, b2.id }, box.batteryList);
    }

    [Fact]
    public void PooyanArcadeStartsItsFirstStageFromTheShippedStages()
    {
        Pooyan.PooyanGameController game = Fill(New("PooyanGameUI", Page("PooyanGameUI").transform).AddComponent<Pooyan.PooyanGameController>());
        // Fill gives chickHPObj only an Image, so a Text named Count is added under it.
        New("Count", game.chickHPObj.transform).AddComponent<Text>();
        game.chickObj.gameObject.AddComponent<BoxCollider2D>();
        Open(game.transform.parent.gameObject);
        var faults = new List<string>();
        // Any exception logged while the start button is clicked is collected here. The handler is
        // removed before the asserts, so a failed assert cannot leave it attached.
        Application.LogCallback log = (c, st, t) => { if (t == LogType.Exception) faults.Add(c); };
        Application.logMessageReceived += log;

        Click(game.startBtn);
        Application.logMessageReceived -= log;
        Assert.Empty(faults);
        Assert.True(game.pooyanGameObj.activeSelf && !game.pooyanMenuObj.activeSelf);
        // The arcade starts at stage 1, takes its first stage row, and shows the fox count as the
        // text "32".
        Assert.Equal((1, 1, "32"), (game.curStage, game.curStageInfo.stage, game.foxCountText.text)); // 26 + 6 foxes a stage
    }

    [Fact]
    public void ShipModelTakesPartsOnlyAfterGlueAndClosesWithTheThirdPart()
    {
        Transform page = Page("ChapterOneShipmodel").transform;
        // ShipModel is not filled; its list gets three items with ids 800149, 800150 and 800151.
        ShipModel ship = New("ShipModel", page).AddComponent<ShipModel>();
        ToolInfo glue = QA.toolMan.toolInfoDict[1200013];
        ToolInfo[] parts = new[] { 1200012, 1200020, 1200021 }.Select(t => QA.toolMan.toolInfoDict[t]).ToArray(); // the coat hangers
        for (int i = 0; i < 3; i++)
            ship.shipModelItemList.Add(Part<ShipModelItem>(ship.transform, 800149 + i));
        Open(page.gameObject);
        List<ShipModelItem> items = ship.shipModelItemList;
        Dictionary<int, int> state = DataUtil.GetMidMsgInfo<ShipModelItemMidMsgInfo>("shipModel").shipModelItemInfoDict;

        // A part dropped before the glue is refused: item 0 gets no entry in the "shipModel"
        // state, and a dialog opens instead.
        items[0].PointerUpOperation(parts[0]);
        Run(2f);
        Assert.True(!state.ContainsKey(items[0].id) && gc.dialogUI.gameObject.activeSelf);
        QA.dialogUI.AutoFinishDialog();
        // Glue dropped on one item records the glue id for all three items within 4 s.
        items[1].PointerUpOperation(glue);
        Run(4f);
        Assert.All(items, it => Assert.Equal(glue.id, state[it.id]));
        // Each part goes to the item with the same index, 2 s apart; the third part brings the
        // closing dialog, then 300198, and the page hides.
        for (int i = 0; i < 3; i++)
        {
            items[i].PointerUpOperation(parts[i]);
            Run(2f);
        }
        Assert.True(EngineLoop.RunUntil(() => gc.dialogUI.gameObject.activeSelf, 3f));
        QA.dialogUI.AutoFinishDialog();
        Assert.True(Has(300198) && EngineLoop.RunUntil(() => !page.gameObject.activeInHierarchy, 2f));
    }

    [Fact]
    public void PhoneIsAnsweredOnceADayAndThreeWipedPrintsFinishTheWiping()
    {
        // Section 200003 is the day the call is checked on.
        gc.envInfo.curSection = 200003;
        // The room's telephone opens the page through its shipped PREFAB feedback.
        EngineLoop.RegisterAsset("Prefab/Pages/InterfaceUI/ChapterOneTelephone", () => New("Telephone"));
        // Clicking the room telephone pushes a "ChapterOneTelephone" page onto the interface
        // stack.
        ClickableObject phone = New("Telephone").AddComponent<ClickableObject>();
        phone.id = 800203;
        phone.PointerClickDetailOperation();
        Assert.True(EngineLoop.RunUntil(() => gc.interfaceUIManager.activePageStack.Count == 1, 3f));
        Assert.Equal("ChapterOneTelephone", gc.interfaceUIManager.activePageStack.Peek().Key);
        // Pop removes the pushed page and DestroyImmediate removes its object, so the stack is
        // empty again before the test builds its own telephone page.
        Object.DestroyImmediate(gc.interfaceUIManager.activePageStack.Pop().Value);

        Transform page = Page("ChapterOneTelephone").transform;
        // Three handprints are filled under handprintGo, which stays hidden until 300309 is held.
        Handset h = Part<Handset>(page, 800152);
        for (int i = 0; i < 3; i++)
            h.handPrintList.Add(Fill(New("Print", h.handprintGo.transform).AddComponent<Handprint>()));
        Open(page.gameObject);

        Assert.False(h.handprintGo.activeSelf);
        Click(h); // the day's call: its dialog, then the hang-up task at its end
        Assert.True(Has(300120) && gc.dialogUI.gameObject.activeSelf && !Has(300291));
        Assert.True(Play(() => Has(300291), 5f));
        Assert.True(EngineLoop.RunUntil(() => !gc.dialogUI.gameObject.activeSelf, 2f));
        Click(h); // answered once a day
        Assert.False(gc.dialogUI.gameObject.activeSelf);

        // The page is hidden, 300309 is added, and the page is opened again; handprintGo now
        // shows.
        page.gameObject.SetActive(false);
        QA.taskMan.AddTaskId(300309);
        Open(page.gameObject);
        Assert.True(h.handprintGo.activeSelf);
        // Clicks on 0, 0 and 1 reach only two distinct prints, because the repeated click does not
        // count twice. 300318 waits for the third print at index 2.
        foreach (int i in new[] { 0, 0, 1 })
            Click(h.handPrintList[i]);
        Run(1.5f);
        Assert.False(Has(300318));
        Click(h.handPrintList[2]);
        Assert.True(EngineLoop.RunUntil(() => Has(300318), 2f));
    }

    [Fact]
    public void WatchEyeIsBeatenByStoppingEachHandWhileTheEyeIsOpenAndPokingIt()
    {
        Transform page = Page("ChapterOneWatchEyeGame").transform;
        // Fill gives handTransforms three Transform children, because Transform comes from the
        // assembly that defines UnityEngine.Object; removing index 2 leaves two.
        EyeWatchGame g = Fill(New("EyeWatch", page).AddComponent<EyeWatchGame>());
        g.handTransforms.RemoveAt(2); // two hands
        Open(page.gameObject);
        // Round 1 removes 300255, including the current task, and shows the page again, so the
        // whole sequence must succeed a second time.
        for (int round = 0; round < 2; round++)
        {
            if (round == 1) // shown again, the page plays again from the start
            {
                QA.taskMan.RemoveTaskFromId(300255, includeCurrent: true);
                gc.interfaceUIManager.ShowPage("ChapterOneWatchEyeGame");
            }
            // Two dialogs play on opening before the crown becomes usable.
            for (int i = 0; i < 2; i++)
            {
                Assert.True(EngineLoop.RunUntil(() => gc.dialogUI.gameObject.activeSelf, 2f));
                QA.dialogUI.AutoFinishDialog();
            }
            Assert.True(EngineLoop.RunUntil(() => g.crownButton.interactable, 8f));

            Click(g.eyeButton); // while the hand turns: only a tip
            Assert.True(gc.dialogUI.gameObject.activeSelf);
            QA.dialogUI.AutoFinishDialog();
            for (int stage = 0; stage < 2; stage++)
            {
                // Each stage waits for the eyelid to be fully open while the crown is usable, then
                // for the lid to start closing. Only then are the crown and the eye clicked.
                Assert.True(EngineLoop.RunUntil(() => g.eyelids[0].fillAmount == 1f && g.crownButton.interactable, 8f, 0.005f));
                Assert.True(EngineLoop.RunUntil(() => g.eyelids[0].fillAmount < 1f, 8f, 0.005f));
                Click(g.crownButton);
                Run(0.2f);
                Click(g.eyeButton);
                Run(0.1f);
                // After either single stage 300255 is still missing; it comes only after both
                // stages, and then the page hides.
                Assert.False(Has(300255));
            }
            Assert.True(EngineLoop.RunUntil(() => Has(300255), 5f) && EngineLoop.RunUntil(() => !page.gameObject.activeInHierarchy, 5f));
        }
    }

    [Fact]
    public void ScoopIsWholeOnlyWithBothPartsAndThenDigsUpThePlant()
    {
        Transform page = Page("ChapterOneGreenPlant").transform;
        // The scoop takes id 800156 and the plant 800155; the Animation is added because Fill
        // gives shovelImage only an Image.
        Scoop s = Part<Scoop>(page, 800156);
        GreenPlantDay5 plant = Part<GreenPlantDay5>(page, 800155);
        plant.shovelImage.gameObject.AddComponent<Animation>();
        (ToolInfo top, ToolInfo bottom) = (QA.toolMan.toolInfoDict[1200050], QA.toolMan.toolInfoDict[1200051]);
        ClickableUI key = plant.keyObj.AddComponent<ClickableUI>();
        key.id = 800225;
        ClickableObject part = New("ScoopBottom").AddComponent<ClickableObject>(); // by the pepper wood in the room; E at it clicks it
        part.id = 800224;
        // All the steps below run in section 200006.
        gc.envInfo.curSection = 200006;
        Open(page.gameObject);

        // The top part alone gives 300527 and hides the scoop image.
        s.PointerUpOperation(top);
        Run(3f);
        Assert.True(Has(300527) && !s.scoopImage.gameObject.activeSelf);
        // Clicking the room object gives tool 1200051 and hides that object.
        part.PointerClickDetailOperation();
        Assert.True(DataUtil.HasTool(1200051) && !part.gameObject.activeSelf);
        // The bottom part then completes the scoop. Within 15 s, 300220 is held, the "greenPlant"
        // key is true, and the pepper wood sits at exactly y 435.
        s.PointerUpOperation(bottom);
        Assert.True(EngineLoop.RunUntil(() => Has(300220), 15f));
        Assert.True(DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("greenPlant").key);
        Assert.Equal(435f, plant.pepperWoodRT.anchoredPosition.y);
        QA.dialogUI.AutoFinishDialog();
        Click(key); // the key under the pulled plant
        // Picking up the key gives 300214 and tool 1200038 and hides the key object.
        Assert.True(EngineLoop.RunUntil(() => Has(300214), 2f));
        Assert.True(DataUtil.HasTool(1200038) && !key.gameObject.activeSelf);
    }
}
