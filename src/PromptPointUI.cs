/*
 * Spawns a PromptPointItem for each object the player newly contacts and routes the interact input
 * to the first contacted object. Update compares PlayerControl's contact list against a copy kept
 * from the previous frame. The E key and gamepad Action1 callbacks registered in OnEnable trigger
 * the interaction.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using InControl;
using UnityEngine;

public class PromptPointUI : MonoBehaviour
{
    public GameObject promptPoint;
    public CanvasGroup cg;

    /// <summary>
    /// Copy of the contact list from the previous frame, used to detect newly contacted objects.
    /// </summary>
    private List<ClickableObject> beforeContactObj = new List<ClickableObject>();

    private bool isShow = true;

    private void OnEnable()
    {
        // Each press disables E on GameUI's layer and interacts only if no interface page is
        // showing, the group is not faded out and there is a contact. It re-enables the key after
        // 0.1 s, so the key stays disabled for that long after every press.
        QA.keystrokeMan.RegisterKey(KeyCode.E, async () =>
        {
            GameUI.instance.layer.SetKeyEnableState(KeyCode.E, false);
            if (!QA.interfaceUIMan.isShowingPage && !Mathf.Approximately(cg.alpha, 0) && PlayerControl.instance != null && PlayerControl.instance.contactObjList.Count > 0)
            {
                PlayerControl.instance.HandleInteraction(PlayerControl.instance.contactObjList[0]);
            }

            await UniTask.Delay(TimeSpan.FromSeconds(0.1f), false, PlayerLoopTiming.Update, CancellationToken.None);
            GameUI.instance.layer.SetKeyEnableState(KeyCode.E, true);
        });
        // Gamepad Action1 follows the same rules as E, using the handle enable state instead of
        // the key state.
        QA.keystrokeMan.RegisterHandle(InputControlType.Action1, null, async (x) =>
        {
            GameUI.instance.layer.SetHandleEnableState(InputControlType.Action1, false);
            if (!QA.interfaceUIMan.isShowingPage && !Mathf.Approximately(cg.alpha, 0) && PlayerControl.instance != null && PlayerControl.instance.contactObjList.Count > 0)
            {
                PlayerControl.instance.HandleInteraction(PlayerControl.instance.contactObjList[0]);
            }

            await UniTask.Delay(TimeSpan.FromSeconds(0.1f), false, PlayerLoopTiming.Update, CancellationToken.None);
            GameUI.instance.layer.SetHandleEnableState(InputControlType.Action1, true);
        });
    }

    private void OnDisable()
    {
        QA.keystrokeMan.UnRegisterKey(KeyCode.E);
    }

    private void Update()
    {
        if (PlayerControl.instance == null)
        {
            return;
        }

        // Prompts are visible only while the player can move.
        isShow = PlayerControl.instance.CanControlMove;
        Util.SetCanvasGroupState(cg, isShow);

        // 新连接对象生成对应组件
        foreach (var i in PlayerControl.instance.contactObjList)
        {
            // For example, if the list was [A] last frame and is [A, B] now, only B gets a new
            // item. Items whose target leaves contact hide themselves.
            if (!beforeContactObj.Contains(i))
            {
                var item = Instantiate(promptPoint);
                item.transform.SetParent(transform, false);
                item.GetComponent<PromptPointItem>().SetTarget(i);
            }
        }

        // 更新记录
        beforeContactObj.Clear();
        // The copy is rebuilt after spawning, so an object that leaves and later returns gets a
        // fresh item.
        PlayerControl.instance.contactObjList.ForEach((i) => { beforeContactObj.Add(i); });
    }
}
