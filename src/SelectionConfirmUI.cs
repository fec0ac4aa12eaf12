/*
 * Shows a list of choices picked by mouse, Enter or controller. Show builds one item per option
 * and wraps each callback so choosing also hides the panel. Hiding runs OnDisable, which drops the
 * input layer pushed in OnEnable and restores the mouse state saved in Show. Items poll the static
 * selectedItem to restyle themselves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class SelectionConfirmUI : MonoBehaviour
{
    public SelectionOptionItem selectionOptionItemPrefab;
    public static SelectionOptionItem selectedItem;
    public Transform prefabParent;
    List<SelectionOptionItem> itemList = new List<SelectionOptionItem>();

    /// <summary>
    /// Mouse visibility at the time Show ran, restored on disable.
    /// </summary>
    bool showMouse;

    KeystrokeLayer layer;
    public void Show(List<SelectionOptionInfo> optionInfoList)
    {
        showMouse = QA.virtualMouseUI.ShowMouse;
        QA.virtualMouseUI.SetShowState(false);
        gameObject.SetActiveFast(true);
        // With a null or empty list the panel stays shown and earlier items are not cleared.
        if (optionInfoList == null || optionInfoList.Count == 0)
        {
            Debug.LogError("Error option info");
            return;
        }
        itemList.Clear();
        Util.DeleteChildren(prefabParent);
        for (int i = 0; i < optionInfoList.Count; i++)
        {
            int index = i;

            SelectionOptionItem item = Instantiate(selectionOptionItemPrefab);

            var callback = optionInfoList[index].callback;
            // The caller's SelectionOptionInfo is changed in place, so passing the same object
            // again wraps its callback a second time.
            optionInfoList[index].callback = () =>
            {
                callback?.Invoke();
                gameObject.SetActiveFast(false);
            };

            item.SetContent(optionInfoList[index]);
            item.transform.SetParent(prefabParent, false);
            itemList.Add(item);
            // Only console mode preselects the first item; otherwise selectedItem keeps whatever
            // it held.
            if (i == 0 && GameController.manager.operatingMode == OperatingMode.Console)
            {
                selectedItem = item;
            }
        }
    }

    private void OnEnable()
    {
        layer = QA.keystrokeMan.PushNewKeystorkeLayer(transform.name, false);
        layer.RegisterKeys(new List<KeyCode> { KeyCode.Return, KeyCode.KeypadEnter }, () =>
        {
            if(selectedItem != null)
            {
                selectedItem.selfBtn.onClick.Invoke();
            }
        });
        layer.RegisterHandle(InputControlType.Action1, null, (InputControl inputControl) =>
        {
            if (selectedItem != null)
            {
                selectedItem.selfBtn.onClick.Invoke();
            }
        });

        layer.RegisterHandle(InputControlType.LeftStickY, null, (inputControl) =>
        {
            // Stick values within ±0.02 are ignored. Moves wrap: with 3 items, up from index 0
            // gives (0 - 1 + 3) % 3 = 2, and down from 2 gives 0; an item not in the list has
            // IndexOf -1, so up lands on 1 and down on 0.
            if(inputControl.Value > 0.02f)
            {
                var index = (itemList.IndexOf(selectedItem) - 1 + itemList.Count) % itemList.Count;
                selectedItem = itemList[index];
            }
            else if (inputControl.Value < -0.02f)
            {
                var index = (itemList.IndexOf(selectedItem) + 1) % itemList.Count;
                selectedItem = itemList[index];
            }
        });

        layer.RegisterAxis("Vertical", () =>
        {
            var index = (itemList.IndexOf(selectedItem) - 1 + itemList.Count) % itemList.Count;
            selectedItem = itemList[index];
        }, () =>
        {
            var index = (itemList.IndexOf(selectedItem) + 1) % itemList.Count;
            selectedItem = itemList[index];
        });

        QA.interfaceUIMan.SetExitState(false);
    }

    private void OnDisable()
    {
        QA.keystrokeMan.RemoveLayer(layer);
        QA.virtualMouseUI.SetShowState(showMouse);
    }
}

/// <summary>
/// Pairs an option's label with the action run when it is chosen.
/// </summary>
public class SelectionOptionInfo
{
    public string text;
    public Util.NoneParamFunction callback;
    public SelectionOptionInfo(string text, Util.NoneParamFunction callback)
    {
        this.text = text;
        this.callback = callback;
    }
}
