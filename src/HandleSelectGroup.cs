/*
 * Drives a controller cursor over a vertical list of HandleSelectUI rows. Vertical input moves
 * between rows, wrapping and skipping disabled ones, and horizontal input moves within the
 * selected row. The bindings go on the base UI keystroke layer for this transform, registered by a
 * delayed call, after which the first row is activated. Input does nothing unless the operating
 * mode is Console. The virtual mouse lock is saved and forced on when the group is enabled, and
 * restored on disable in Console mode.
 */
using System.Collections.Generic;
using UnityEngine;
using InControl;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.EventSystems;
using UnityEngine.Video;

public class HandleSelectGroup : MonoBehaviour
{
    public bool enableHorizontal = true;

    public bool enableVertical = true;

    public List<HandleSelectUI> handleSelectUIList;

    /// <summary>
    /// When set, the new row opens at the old row's column index, which Active clamps to the row;
    /// otherwise it opens at column 0.
    /// </summary>
    public bool inheritIndex;

    public HandleSelectUI selectedItem;

    KeystrokeLayer layer;

    /// <summary>
    /// Virtual mouse lock state saved in OnEnable and restored in OnDisable.
    /// </summary>
    bool lockState;

    /// <summary>
    /// Receives the new row's position in handleSelectUIList after every row change.
    /// </summary>
    private Util.IntParamFunction valueChangedCallback;

    public void UpdateState()
    {
        // Reapplies the current row's column, which puts the virtual mouse back on it.
        if (selectedItem != null)
            selectedItem.Active(selectedItem.index);
    }

    public void SetValueChangedCallback(Util.IntParamFunction callback)
    {
        valueChangedCallback = callback;
    }

    private void OnEnable()
    {
        lockState = QA.virtualMouseUI.LockMouse;
        QA.virtualMouseUI.SetLockState(true);
        // The second delegate tests that FindBaseUILayer finds a layer; the first looks the layer
        // up again and registers all bindings on it.
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            if (enableVertical)
            {
                layer.RegisterHandle(InputControlType.LeftStickY, null, inputControl =>
                {
                    // The AllSelectDisable check keeps the skip loops below from cycling forever
                    // when no row is enabled.
                    if (AllSelectDisable() || GameController.manager.operatingMode != OperatingMode.Console)
                        return;
                    // Stick up (above 0.02) goes to the previous row; adding Count before the
                    // modulo keeps the index non-negative. Example: 3 rows at position 0 gives (0
                    // - 1 + 3) % 3 = 2, the last row.
                    if (inputControl.Value > 0.02f)
                    {
                        int oldIndex = selectedItem.index;
                        int newPosBtnIndex = (handleSelectUIList.IndexOf(selectedItem) - 1 + handleSelectUIList.Count) % handleSelectUIList.Count;
                        selectedItem = handleSelectUIList[newPosBtnIndex];
                        while (!selectedItem.enable)
                        {
                            newPosBtnIndex = (newPosBtnIndex - 1 + handleSelectUIList.Count) % handleSelectUIList.Count;
                            selectedItem = handleSelectUIList[newPosBtnIndex];
                        }
                        selectedItem.Active(inheritIndex ? oldIndex : 0);
                        valueChangedCallback?.Invoke(newPosBtnIndex);
                    }
                    else if (inputControl.Value < -0.02f)
                    {
                        int oldIndex = selectedItem.index;
                        // Stick down goes to the next row, wrapping from the last back to 0.
                        int newPosBtnIndex = (handleSelectUIList.IndexOf(selectedItem) + 1) % handleSelectUIList.Count;
                        selectedItem = handleSelectUIList[newPosBtnIndex];
                        while (!selectedItem.enable)
                        {
                            newPosBtnIndex = (newPosBtnIndex + 1) % handleSelectUIList.Count;
                            selectedItem = handleSelectUIList[newPosBtnIndex];
                        }
                        selectedItem.Active(inheritIndex ? oldIndex : 0);
                        valueChangedCallback?.Invoke(newPosBtnIndex);
                    }
                });
                // Axis path with the same row moves: the first delegate goes to the previous row,
                // the second to the next.
                layer.RegisterAxis("Vertical",
                () =>
                {
                    // Ignored when the horizontal axis is stronger, so a diagonal press moves only
                    // one way.
                    if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) > Mathf.Abs(Input.GetAxisRaw("Vertical")))
                        return;
                    if (AllSelectDisable() || GameController.manager.operatingMode != OperatingMode.Console)
                        return;
                    int oldIndex = selectedItem.index;
                    int newPosBtnIndex = (handleSelectUIList.IndexOf(selectedItem) - 1 + handleSelectUIList.Count) % handleSelectUIList.Count;
                    selectedItem = handleSelectUIList[newPosBtnIndex];
                    while (!selectedItem.enable)
                    {
                        newPosBtnIndex = (newPosBtnIndex - 1 + handleSelectUIList.Count) % handleSelectUIList.Count;
                        selectedItem = handleSelectUIList[newPosBtnIndex];
                    }
                    selectedItem.Active(inheritIndex ? oldIndex : 0);
                    valueChangedCallback?.Invoke(newPosBtnIndex);
                }, () =>
                {
                    if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) > Mathf.Abs(Input.GetAxisRaw("Vertical")))
                        return;
                    if (AllSelectDisable() || GameController.manager.operatingMode != OperatingMode.Console)
                        return;
                    int oldIndex = selectedItem.index;
                    int newPosBtnIndex = (handleSelectUIList.IndexOf(selectedItem) + 1) % handleSelectUIList.Count;
                    selectedItem = handleSelectUIList[newPosBtnIndex];
                    while (!selectedItem.enable)
                    {
                        newPosBtnIndex = (newPosBtnIndex + 1) % handleSelectUIList.Count;
                        selectedItem = handleSelectUIList[newPosBtnIndex];
                    }
                    selectedItem.Active(inheritIndex ? oldIndex : 0);
                    valueChangedCallback?.Invoke(newPosBtnIndex);
                });
            }
            if (enableHorizontal)
            {
                // Horizontal input moves within the selected row; unlike the vertical path, it
                // does not check AllSelectDisable.
                layer.RegisterHandle(InputControlType.LeftStickX, null, inputControl =>
                {
                    if (GameController.manager.operatingMode != OperatingMode.Console)
                        return;
                    if (inputControl.Value > 0.02f)
                    {
                        selectedItem.SelectNext();
                    }
                    else if (inputControl.Value < -0.02f)
                    {
                        selectedItem.SelectPrevious();
                    }
                });
                layer.RegisterAxis("Horizontal", () =>
                {
                    // Ignored when the vertical axis is stronger, matching the check on the
                    // vertical path.
                    if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) < Mathf.Abs(Input.GetAxisRaw("Vertical")))
                        return;
                    if (GameController.manager.operatingMode != OperatingMode.Console)
                        return;
                    selectedItem.SelectNext();
                }, () =>
                {
                    if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) < Mathf.Abs(Input.GetAxisRaw("Vertical")))
                        return;
                    if (GameController.manager.operatingMode != OperatingMode.Console)
                        return;
                    selectedItem.SelectPrevious();
                });
            }
            // Runs after registration and selects row 0 without checking its enable flag.
            selectedItem = handleSelectUIList[0];
            selectedItem.Active(0);

        }, () =>
        {
            return KeystrokeManager.FindBaseUILayer(transform) != null;
        }
        );
    }

    public bool AllSelectDisable()
    {
        // True when no row is enabled, including an empty list.
        bool allDisable = true;
        for (int i = 0; i < handleSelectUIList.Count; i++)
        {
            if (handleSelectUIList[i].enable)
            {
                allDisable = false;
            }
        }
        return allDisable;
    }

    private void OnDisable()
    {
        // Outside Console mode, the lock set in OnEnable stays in place.
        if (GameController.manager.operatingMode != OperatingMode.Console)
            return;
        QA.virtualMouseUI.SetLockState(lockState);
    }
}
