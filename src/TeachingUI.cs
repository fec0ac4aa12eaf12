/*
 * Shows one tutorial page, chosen from goList by the name passed as "type" in Show. Any mouse
 * button, Escape, Return, Enter, Space or pad Action1/Action2 closes it, but only after a
 * one-second delay that prevents the opening input from dismissing it at once. Closing hides the
 * page through the UI manager and publishes HideTeachingMessage.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;

public class TeachingUI : BaseNormalUI
{
    public List<GameObject> goList;
    private KeystrokeLayer layer;
    private bool enableExit;

    void OnEnable()
    {
        // The layer is kept in a field so that OnDisable removes this exact layer rather than
        // whichever one is on top.
        this.layer = QA.keystrokeMan.PushNewKeystorkeLayer(transform.name, false);
        this.layer.RegisterMouse(0, () =>
        {
            Close();
        });
        this.layer.RegisterMouse(1, () =>
        {
            Close();
        });
        this.layer.RegisterKeys(new List<KeyCode>() { KeyCode.Escape, KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space }, () =>
        {
            Close();
        });
        layer.RegisterHandle(InputControlType.Action1, null, (inputControl) =>
        {
            Close();
        });
        layer.RegisterHandle(InputControlType.Action2, null, (inputControl) =>
        {
            Close();
        });
    }

    void OnDisable()
    {
        QA.keystrokeMan.RemoveLayer(this.layer);
    }

    public override void Show(Dictionary<string, string> dict = null)
    {
        if (dict == null || dict.Keys.Count == 0)
        {
            Debug.LogError("Error Data");
            return;
        }
        base.Show(dict);
        string type = dict["type"];
        for (int i = 0; i < goList.Count; i++)
        {
            // Only the child whose GameObject name equals the type stays active; an unknown type
            // leaves all of them hidden.
            goList[i].SetActiveFast(goList[i].name == type);
        }
        this.enableExit = false;
        Util.DelayExecuteWithSecond(1f, () =>
        {
            enableExit = true;
        });
    }

    public override void Hide()
    {
        base.Hide();
        for (int i = 0; i < goList.Count; i++)
        {
            goList[i].SetActiveFast(false);
        }
    }

    private void Close()
    {
        // Input during the first second after Show is ignored.
        if (!this.enableExit) return;

        QA.normalUIMan.HidePage(NormalUIType.TeachingUI);
        QA.msgHub.Publish<HideTeachingMessage>(new HideTeachingMessage());
    }
}
