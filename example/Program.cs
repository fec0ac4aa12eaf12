// The start: plays the engine's part, boots the game from its first scene to a new game, walks a few steps and prints what the game does.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Counts Error, Exception and Assert log messages over the whole run; Main prints the count,
    /// but the exit code does not depend on it.
    /// </summary>
    private static int errors;
    /// <summary>
    /// The last language name Observe printed, so a language line appears only when the name
    /// changes.
    /// </summary>
    private static string language;
    /// <summary>
    /// Pages that were active at the last Observe; adding and removing here makes each show or hide
    /// print once per change.
    /// </summary>
    private static readonly HashSet<BaseNormalUI> shown = new HashSet<BaseNormalUI>();
    /// <summary>
    /// The manager whose message hub already has this program's handlers; a different manager gets
    /// fresh subscriptions, so its messages are still seen.
    /// </summary>
    private static GameController subscribed;
    /// <summary>
    /// Only the first CurEventMessage id is kept through ??=, while later events are still printed.
    /// </summary>
    private static string firstEvent;
    /// <summary>
    /// Zero means no task has finished yet; each FinishTaskMessage overwrites it with that
    /// message's id.
    /// </summary>
    private static int firstTask;
    /// <summary>
    /// Unscaled time at which ReadDialog may click Next; zero means no dialog is open.
    /// </summary>
    private static float nextClick;

    public static int Main(string[] args)
    {
        // The flag is optional, but its next argument must parse case-insensitively as a
        // SystemLanguage; for example "--lang english" selects English, and a missing or unknown
        // name returns exit code 2.
        int i = Array.IndexOf(args, "--lang");
        if (i >= 0)
        {
            if (i + 1 >= args.Length || !Enum.TryParse(args[i + 1], true, out SystemLanguage lang))
            {
                Console.Error.WriteLine("usage: --lang <UnityEngine.SystemLanguage name, e.g. English, ChineseSimplified, ChineseTraditional>");
                return 2;
            }
            Application.systemLanguage = lang;
        }
        Say("system language: " + Application.systemLanguage);
        // Hooked before any scene loads, so errors raised during boot are counted too.
        Application.logMessageReceived += (condition, stack, type) =>
        {
            if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
                errors++;
        };
        SceneManager.sceneLoaded += (scene, mode) => Say("scene loaded: " + scene.name);

        GameScenes.Register();
        GameScenes.LoadFirstScene();
        // The && chain stops at the first stage that fails, so later clicks and walks never touch
        // a page that never appeared; Main then returns 1.
        bool ok = Stage("the title page", 60f, () => GameScenes.TitlePage() != null)
            && Click(GameScenes.NewGameButton(GameScenes.TitlePage()).gameObject)
            && Stage("scene 001", 30f, () => SceneManager.GetActiveScene().name == "001" && PlayerControl.instance != null && PlayerControl.instance.initFinish)
            && Stage("the first event", 30f, () => firstEvent != null)
            && Stage("the first task", 120f, () => { ReadDialog(); return firstTask != 0; })
            && Walk(KeyCode.D, 1f);
        // The null-conditional reads print empty values when there is no manager or environment
        // info.
        Console.WriteLine("chapter " + GameController.manager?.envInfo?.curChapter + ", section " + GameController.manager?.envInfo?.curSection
            + ", tasks [" + string.Join(", ", GameController.manager?.envInfo?.curTaskIdList ?? new List<int>()) + "]");
        Console.WriteLine("errors logged: " + errors);
        return ok ? 0 : 1;
    }

    // One line of what happened, stamped with the game's (simulated) time.
    private static void Say(string what) => Console.WriteLine(string.Create(CultureInfo.InvariantCulture, $"[{Time.unscaledTime,6:0.0}s] {what}"));

    // Runs frames until done() or the stage's budget of simulated seconds is spent, printing what changes.
    private static bool Stage(string name, float seconds, Func<bool> done)
    {
        // Observe runs on every frame that done() is checked, including the frame where done()
        // first holds.
        if (EngineLoop.RunUntil(() => { bool d = done(); Observe(); return d; }, seconds))
            return true;
        Console.Error.WriteLine("timed out waiting for " + name + " (" + seconds + " s)");
        return false;
    }

    private static void Observe()
    {
        // The language is read only after I18NManager finishes its init; before that it is null
        // and nothing is printed.
        string lang = I18NManager.instance != null && I18NManager.instance.initFinish ? I18NManager.instance.curLanguage.Name : null;
        if (lang != null && lang != language)
            Say("language: " + (language = lang) + " (in scene " + SceneManager.GetActiveScene().name + ")");
        GameController gc = GameController.manager;
        if (gc == null)
            return;
        if (subscribed != gc)
        {
            subscribed = gc;
            gc.messageHub.Subscribe<CurEventMessage>(m => Say("event: " + (firstEvent ??= m.curEventId)));
            gc.messageHub.Subscribe<FinishTaskMessage>(m => Say("task: " + (firstTask = m.id)));
        }
        foreach (var page in gc.normalUIManager.pagesDict)
        {
            // A null or inactive page counts as hidden, and Remove returns true only if that page
            // had been printed as shown.
            if (page.Value == null || !page.Value.gameObject.activeInHierarchy)
            {
                if (shown.Remove(page.Value))
                    Say("page hidden: " + page.Key);
            }
            else if (shown.Add(page.Value))
                Say("page shown: " + page.Key);
        }
    }

    // What a player does with a dialog line: waits until it is typed out, reads it, clicks Next.
    private static void ReadDialog()
    {
        DialogUI dialog = GameController.manager.dialogUI;
        // For example, if a dialog opens at 10 s, Next becomes due at 13 s; the line is printed
        // and clicked once the button is interactable, and the next click is due 3 s later.
        // Closing the dialog resets the timer to zero.
        if (!dialog.gameObject.activeInHierarchy)
            nextClick = 0f;
        else if (nextClick == 0f)
            nextClick = Time.unscaledTime + 3f;
        if (nextClick == 0f || Time.unscaledTime < nextClick || !dialog.nextBtn.IsInteractable())
            return;
        Say("dialog: " + dialog.dialogText.text);
        Click(dialog.nextBtn.gameObject);
        nextClick = Time.unscaledTime + 3f;
    }

    // What a player does next: reads the tip page, clicks it away, then holds a walking key for a moment and lets go.
    private static bool Walk(KeyCode key, float seconds)
    {
        // The 3-second wait gives the tip page time to appear, and the short mouse press dismisses
        // it.
        Run(3f);
        Hold(KeyCode.Mouse0, 0.1f);
        bool ok = Stage("the tip page to close", 5f, () => !GameController.manager.normalUIManager.GetPage(NormalUIType.TeachingUI).gameObject.activeInHierarchy);
        // The start position is read even if the tip stage timed out; that failure still reaches
        // the result through ok.
        Vector3 from = PlayerControl.instance.transform.position;
        Hold(key, seconds);
        Run(0.5f);
        Vector3 to = PlayerControl.instance.transform.position;
        Say(string.Create(CultureInfo.InvariantCulture, $"player walked from ({from.x:0.00}, {from.z:0.00}) to ({to.x:0.00}, {to.z:0.00})"));
        return ok && to != from;
    }

    private static void Hold(KeyCode key, float seconds)
    {
        Say(string.Create(CultureInfo.InvariantCulture, $"hold: {key} for {seconds:0.0}s"));
        Input.SetKey(key, true);
        Run(seconds);
        // The key is released only after Run returns, so it stays down for the whole duration.
        Input.SetKey(key, false);
    }

    // Runs frames for a while, printing what changes.
    private static void Run(float seconds) => EngineLoop.RunUntil(() => { Observe(); return false; }, seconds);

    // What a player does: points at the button, then clicks it.
    private static bool Click(GameObject target)
    {
        Say("click: " + target.name);
        var data = new PointerEventData(EventSystem.current);
        ExecuteEvents.Execute(target, data, ExecuteEvents.pointerEnterHandler);
        ExecuteEvents.Execute(target, data, ExecuteEvents.pointerClickHandler);
        // Click always returns true so that it can sit inside Main's && chain.
        return true;
    }
}
