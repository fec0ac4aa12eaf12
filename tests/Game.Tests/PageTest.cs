using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

/// <summary>Fresh managers, the example's GameController and GameUI prefabs; each test destroys what it made.</summary>
public abstract class PageTest : IDisposable
{
    protected readonly List<GameObject> made = new List<GameObject>();
    protected readonly GameController gc;

    protected PageTest()
    {
        // xunit runs the classes in a varying order: each test starts the game's random numbers afresh.
        UnityEngine.Random.InitState(0);
        GameScenes.Register();
        foreach (Component old in new Component[] { GameController.manager, SoundManager.instance, ObjectPool.instance, ResourceManager.instance, I18NManager.instance, GameUI.instance })
            if (old != null)
                Object.DestroyImmediate(old.gameObject);
        foreach (Type t in new[] { typeof(ResourceManager), typeof(I18NManager), typeof(ObjectPool), typeof(SoundManager) })
            New(t.Name).AddComponent(t);
        SoundManager.instance.musicAudio = SoundManager.instance.gameObject.AddComponent<AudioSource>();
        gc = Object.Instantiate(Resources.Load<GameObject>("Prefab/Local/GameController")).GetComponent<GameController>();
        made.Add(gc.gameObject);
        (gc.envInfo, gc.userInfo) = (new EnvironmentInfo(), new UserInfo());
        // The object, tool and dialog rows and the texts as GameController.Init reads them from the shipped tables.
        PelmeVio.DataClass.BinaryDataManager.Instance.InitData();
        gc.articleManager.Init();
        gc.dialogManager.Init();
        gc.toolManager.Init();
        I18NManager.instance.Init();
        Object.Instantiate(Resources.Load<GameObject>("Prefab/Pages/NormalUI/GameUI"), gc.normalUIManager.transform);
    }

    public virtual void Dispose()
    {
        for (int i = made.Count - 1; i >= 0; i--)
            Object.DestroyImmediate(made[i]);
    }

    /// <summary>A UI object; one without a parent is destroyed at the end.</summary>
    protected GameObject New(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>().SetParent(parent, false);
        if (parent == null)
            made.Add(go);
        return go;
    }

    protected T Add<T>(string name, Transform parent) where T : Component => (T)Add(typeof(T), name, parent);

    protected virtual Component Add(Type type, string name, Transform parent)
    {
        GameObject go = New(name, parent);
        return go.GetComponent(type) != null ? go.GetComponent(type) : go.AddComponent(type);
    }

    protected static void Run(float seconds) => EngineLoop.RunUntil(() => false, seconds);

    protected static void Send<T>(Component c, ExecuteEvents.EventFunction<T> f) where T : IEventSystemHandler =>
        ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), f);

    protected static void Click(Component c) => Send(c, ExecuteEvents.pointerClickHandler);

    /// <summary>Runs until done, reading each dialog as the player does (a press ends a line's typing, the next one goes on)
    /// and taking option choices[n] at a dialog's n-th choice.</summary>
    protected bool Play(Func<bool> done, float seconds, params int[] choices) => EngineLoop.RunUntil(() =>
    {
        if (gc.selectionConfirmUI.gameObject.activeSelf)
            Click(gc.selectionConfirmUI.prefabParent.GetChild(choices[QA.dialogUI.selectionIdList.Count]).GetComponent<UnityEngine.UI.Button>());
        else if (QA.dialogUI.gameObject.activeSelf)
            Click(QA.dialogUI.nextBtn);
        return done();
    }, seconds);

    /// <summary>A hidden interface page as ShowPage leaves it: on the page stack, its keystroke layer pushed.</summary>
    protected GameObject Page(string id)
    {
        GameObject page = New(id, gc.interfaceUIManager.activePageParent);
        page.SetActive(false);
        BaseInterfaceUI ui = page.AddComponent<BaseInterfaceUI>();
        (ui.enabled, ui.layer) = (false, QA.keystrokeMan.PushNewKeystorkeLayer(id));
        gc.interfaceUIManager.activePageStack.Push(new KeyValuePair<string, GameObject>(id, page));
        return page;
    }

    /// <summary>Shows the page; its buttons get their listeners in Start, on the next frame.</summary>
    protected static void Open(GameObject page)
    {
        page.SetActive(true);
        Run(0.1f);
    }

    /// <summary>Shows the page the component is on.</summary>
    protected static void Open(Component c) => Open(c.transform.parent.gameObject);
}
