/*
 * Drives an on-screen cursor image with a controller while the operating mode is Console and sends
 * UI pointer events to whatever lies under it. Update moves the image with the left stick or the
 * Horizontal/Vertical axes and converts its canvas position to screen pixels in pointerEventData.
 * It then raycasts the UI canvas to send enter/exit to BasePointer components, and checks whether
 * a pressed control was released. ClickMouse, called with the pressing control, raycasts the same
 * position to invoke buttons, flip toggles or call BasePointer click and down handlers, walking up
 * to ancestors when the hit object does not respond. lastBasePointerObj/Arr hold the current hover
 * target, and virtualMouseDownObj/pressedInputControl hold the pending press.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using InControl;
using DG.Tweening;

public class VirtualMouseUI : MonoBehaviour
{
    public Image mouseImage;
    public float speed;
    /// <summary>
    /// The half-extents of the canvas rect bound the cursor. They are read once in Start, so a
    /// later canvas size change is not picked up.
    /// </summary>
    private float height;
    private float width;
    private GraphicRaycaster raycaster;
    private PointerEventData pointerEventData;
    private GameObject lastBasePointerObj = null;
    /// <summary>
    /// A copy of the components that received OnPointerEnter, so OnPointerExit goes to exactly
    /// those components.
    /// </summary>
    private BasePointer[] lastBasePointerArr = null;
    private MonoBehaviour virtualMouseDownObj;
    private InputControl pressedInputControl = null;
    private bool lockMouse = false;
    public bool LockMouse
    {
        get { return lockMouse; }
    }
    /// <summary>
    /// The position the cursor is steered toward; the image covers only part of the remaining
    /// distance each frame.
    /// </summary>
    private Vector3 targetPosition;
    private bool showMouse = true;
    public bool ShowMouse
    {
        get { return showMouse; }
    }
    private OperatingMode lastOperationMode;

    private void Start()
    {
        pointerEventData = new PointerEventData(EventSystem.current);
        Vector2 rectSize = GameController.manager.uiCanvas.GetComponent<RectTransform>().sizeDelta;
        raycaster = GameController.manager.uiCanvas.GetComponent<GraphicRaycaster>();
        width = rectSize.x;
        height = rectSize.y;
        targetPosition = mouseImage.transform.localPosition;
        lastOperationMode = GameController.manager.operatingMode;
    }

    private void Update()
    {
        if (GameController.manager.operatingMode != OperatingMode.Console)
        {
            // Outside Console mode, any hover is ended with OnPointerExit and cleared, and nothing
            // else runs. A pending press therefore stays recorded.
            if (lastBasePointerObj != null)
            {
                for (int i = 0; i < lastBasePointerArr.Length; i++)
                {
                    lastBasePointerArr[i].OnPointerExit(pointerEventData);
                }
                lastBasePointerArr = null;
                lastBasePointerObj = null;
            }
            return;
        }
        // A hidden cursor sends no events and keeps its current hover target.
        if (!ShowMouse) return;
        pointerEventData.position = GetMousePosition();
        ClickableUIPointEnterAndExit();
        CheckOnPointerUp();

        // lastOperationMode changes only past the early returns above, so it differs from Console
        // only on the first Console frame after Start recorded another mode. On that frame the
        // hover just set above is exited again.
        if (GameController.manager.operatingMode == OperatingMode.Console &&
            lastOperationMode != OperatingMode.Console &&
            lastBasePointerObj != null)
        {
            for (int i = 0; i < lastBasePointerArr.Length; i++)
            {
                lastBasePointerArr[i].OnPointerExit(pointerEventData);
            }
            lastBasePointerArr = null;
            lastBasePointerObj = null;
        }
        lastOperationMode = GameController.manager.operatingMode;
        // When locked, the hover and release handling above still run, but the cursor does not
        // move.
        if (lockMouse) return;
        // The legacy input axes give the default direction. The loop below replaces it with the
        // first device whose left stick leaves the 0.02 dead zone.
        Vector3 newVec = new Vector3(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"), 0);
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            Debug.LogError("console");
            foreach (var device in InputManager.Devices)
            {
                var x = device.GetControl(InputControlType.LeftStickX);
                var y = device.GetControl(InputControlType.LeftStickY);

                if ((x != null && Mathf.Abs(x.Value) > 0.02f) || (y != null && Mathf.Abs(y.Value) > 0.02f))
                {
                    newVec = new Vector3(x.Value, y.Value, 0);
                    break;
                }
            }
        }

        // Example: speed 600 with the stick at (1,0) at 60 fps adds a 10-unit step per frame to
        // the target, not to the image.
        Vector3 targetVec = targetPosition + newVec * Time.deltaTime * speed;

        // Keeps the target inside the canvas; for example, a width of 1920 limits x to the range
        // -960 to 960.
        Vector3 limitVec = new Vector3(Mathf.Clamp(targetVec.x, -width * 0.5f, width * 0.5f), Mathf.Clamp(targetVec.y, -height * 0.5f, height * 0.5f), targetVec.z);

        targetPosition = limitVec;
        // With no input, the target snaps back to where the image actually is. This discards the
        // remaining lerp distance, so the cursor stops instead of drifting on.
        if (newVec == Vector3.zero)
        {
            targetPosition = mouseImage.transform.localPosition;
            return;
        }

        // Each frame covers 5% of the remaining distance, which smooths the motion.
        mouseImage.transform.localPosition = Vector3.Lerp(mouseImage.transform.localPosition, targetPosition, 0.05f);
    }

    /// <summary>
    /// Hits are scanned in the order the raycaster returns them. The first object with BasePointer
    /// components, or with a BasePointer ancestor, becomes the hover target. A raycast-target Image
    /// or a blocking CanvasGroup stops the scan, so objects behind it get nothing.
    /// </summary>
    private void ClickableUIPointEnterAndExit()
    {
        List<RaycastResult> results = new List<RaycastResult>();
        raycaster.Raycast(pointerEventData, results);
        bool isEnter = false;
        for (int i = 0; i < results.Count; i++)
        {
            var basePointerArr = results[i].gameObject.GetComponents<BasePointer>();
            if (basePointerArr != null && basePointerArr.Length > 0)
            {
                isEnter = true;
                // Same object as the current target: the hover continues and no new enter is sent.
                if (results[i].gameObject == lastBasePointerObj) break;
                // The old target gets its exit before the new one gets its enter, so two targets
                // are never hovered at once.
                if (lastBasePointerObj != null)
                {
                    for (int j = 0; j < lastBasePointerArr.Length; j++)
                    {
                        lastBasePointerArr[j].OnPointerExit(pointerEventData);
                    }
                }
                lastBasePointerObj = results[i].gameObject;
                lastBasePointerArr = new BasePointer[basePointerArr.Length];
                basePointerArr.CopyTo(lastBasePointerArr, 0);
                for (int j = 0; j < basePointerArr.Length; j++)
                {
                    basePointerArr[j].OnPointerEnter(pointerEventData);
                }
                break;
            }
            else
            {
                var parentPointer = GetParentPointer(results[i].gameObject.transform);
                if (parentPointer == null)
                {
                    var image = results[i].gameObject.GetComponent<Image>();
                    var canvasGroup = results[i].gameObject.GetComponent<CanvasGroup>();
                    if (image != null && image.raycastTarget) break;
                    else if (canvasGroup != null && canvasGroup.blocksRaycasts) break;
                    continue;
                }
                else
                {
                    // isEnter is set even when the ancestor already is the hover target;
                    // HandleParentEnterAndExit then does nothing and the hover is kept.
                    isEnter = true;
                    HandleParentEnterAndExit(parentPointer);
                    break;
                }
            }
        }
        // Nothing under the cursor took the hover, so the previous target receives its exit.
        if (!isEnter && lastBasePointerObj != null)
        {
            for (int i = 0; i < lastBasePointerArr.Length; i++)
            {
                lastBasePointerArr[i].OnPointerExit(pointerEventData);
            }
            lastBasePointerArr = null;
            lastBasePointerObj = null;
        }
    }

    /// <summary>
    /// Maps canvas-local coordinates, with the origin at the centre, to screen pixels, with the
    /// origin at the bottom-left. Example: local x 480, canvas width 1920 and screen width 1280
    /// give 480/1920*1280 = 320, plus 640, which is 960.
    /// </summary>
    public Vector2 GetMousePosition()
    {
        return new Vector3(mouseImage.transform.localPosition.x / width * Screen.width, mouseImage.transform.localPosition.y / height * Screen.height, 0) + new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
    }

    /// <summary>
    /// Uses the pointer position set by the last Update or SetPosition. Within each hit, the first
    /// interactable Selectable or BasePointer component decides the outcome: a Button is invoked, a
    /// Toggle is flipped, and any active drag is ended.
    /// </summary>
    public void ClickMouse(InputControl inputControl)
    {
        if (!showMouse) return;
        List<RaycastResult> results = new List<RaycastResult>();
        raycaster.Raycast(pointerEventData, results);
        bool isClicked = false;
        for (int j = 0; j < results.Count; j++)
        {
            var clickableArr = results[j].gameObject.GetComponents<MonoBehaviour>();
            for (int i = 0; i < clickableArr.Length; i++)
            {
                var selectable = (clickableArr[i] as Selectable);
                if (selectable != null && selectable.interactable)
                {
                    if (clickableArr[i].GetComponent<Button>() != null)
                    {
                        clickableArr[i].GetComponent<Button>().onClick.Invoke();
                    }
                    else if (clickableArr[i].GetComponent<Toggle>() != null)
                    {
                        var toggle = clickableArr[i].GetComponent<Toggle>();
                        toggle.isOn = !toggle.isOn;
                    }
                    if (QA.dragMan.curDragItem != null)
                    {
                        QA.dragMan.curDragItem.OnEndDrag(pointerEventData);
                    }
                    isClicked = true;
                    break;
                }
                else if (clickableArr[i] as BasePointer != null)
                {
                    var basePointerArr = clickableArr[i].GetComponents<BasePointer>();
                    for (int n = 0; n < basePointerArr.Length; n++)
                    {
                        basePointerArr[n].OnPointerClick(pointerEventData);
                    }
                    HandlePointerDownAndUp(inputControl, clickableArr[i], basePointerArr);
                    isClicked = true;
                    break;
                }
            }
            if (isClicked) break;
            // GetParentClick also accepts a non-interactable Selectable ancestor, so the hit
            // counts as clicked even when HandleParentClick finds nothing to trigger.
            if (GetParentClick(results[j].gameObject.transform))
            {
                isClicked = true;
                HandleParentClick(inputControl, results[j].gameObject.transform);
                break;
            }
            else
            {
                var image = results[j].gameObject.GetComponent<Image>();
                var canvasGroup = results[j].gameObject.GetComponent<CanvasGroup>();
                if (image != null && image.raycastTarget) break;
                else if (canvasGroup != null && canvasGroup.blocksRaycasts) break;
                continue;
            }
        }
        // A click on nothing ends the current drag, unless it is a TOOL drag, which stays active.
        if (!isClicked)
        {
            if (QA.dragMan.curDragItem != null && QA.dragMan.dragType != DragType.TOOL)
            {
                QA.dragMan.curDragItem.OnEndDrag(pointerEventData);
            }
        }
    }

    /// <summary>
    /// Walks up the ancestors starting at t's parent. Only the nearest qualifying ancestor receives
    /// the click.
    /// </summary>
    public void HandleParentClick(InputControl inputControl, Transform t)
    {
        Transform trans = t;
        while (trans != null)
        {
            trans = trans.parent;
            if (trans == null) break;
            var clickableArr = trans.GetComponents<MonoBehaviour>();
            for (int i = 0; i < clickableArr.Length; i++)
            {
                var basePointer = (clickableArr[i] as BasePointer);
                var selectable = (clickableArr[i] as Selectable);
                // A non-interactable Selectable is passed over, and the walk goes on to this
                // object's other components and then to higher ancestors.
                if (selectable != null && selectable.interactable)
                {
                    if (clickableArr[i].GetComponent<Button>() != null)
                    {
                        clickableArr[i].GetComponent<Button>().onClick.Invoke();
                        return;
                    }
                    else if (clickableArr[i].GetComponent<Toggle>() != null)
                    {
                        var toggle = clickableArr[i].GetComponent<Toggle>();
                        toggle.isOn = !toggle.isOn;
                        return;
                    }
                    // An interactable Selectable that is neither a Button nor a Toggle still
                    // consumes the click, with no effect.
                    return;
                }
                else if (basePointer != null)
                {
                    var basePointerArr = clickableArr[i].GetComponents<BasePointer>();
                    for (int n = 0; n < basePointerArr.Length; n++)
                    {
                        basePointerArr[n].OnPointerClick(pointerEventData);
                    }
                    HandlePointerDownAndUp(inputControl, clickableArr[i], basePointerArr);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Works like the direct-hit hover case, but for the ancestor t. It does nothing when t is
    /// already the hover target or has no BasePointer.
    /// </summary>
    public void HandleParentEnterAndExit(Transform t)
    {
        var basePointerArr = t.GetComponents<BasePointer>();
        if (basePointerArr != null && basePointerArr.Length > 0 && t.gameObject != lastBasePointerObj)
        {
            if (lastBasePointerObj != null)
            {
                for (int i = 0; i < lastBasePointerArr.Length; i++)
                {
                    lastBasePointerArr[i].OnPointerExit(pointerEventData);
                }
            }
            lastBasePointerObj = t.gameObject;
            lastBasePointerArr = new BasePointer[basePointerArr.Length];
            basePointerArr.CopyTo(lastBasePointerArr, 0);
            for (int i = 0; i < lastBasePointerArr.Length; i++)
            {
                lastBasePointerArr[i].OnPointerEnter(pointerEventData);
            }
        }
    }

    /// <summary>
    /// Returns the nearest strict ancestor that carries a BasePointer, or null if there is none; t
    /// itself is not checked.
    /// </summary>
    private Transform GetParentPointer(Transform t)
    {
        Transform trans = t;
        while (trans != null)
        {
            trans = trans.parent;
            if (trans == null) break;
            var clickableArr = trans.GetComponents<MonoBehaviour>();
            for (int i = 0; i < clickableArr.Length; i++)
            {
                var basePointer = (clickableArr[i] as BasePointer);
                if (basePointer != null)
                {
                    return clickableArr[i].transform;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The same upward walk, but it also accepts any Selectable, interactable or not.
    /// </summary>
    private Transform GetParentClick(Transform t)
    {
        Transform trans = t;
        while (trans != null)
        {
            trans = trans.parent;
            if (trans == null) break;
            var clickableArr = trans.GetComponents<MonoBehaviour>();
            for (int i = 0; i < clickableArr.Length; i++)
            {
                var basePointer = (clickableArr[i] as BasePointer);
                var selectable = (clickableArr[i] as Selectable);
                if (basePointer != null || selectable != null)
                {
                    return clickableArr[i].transform;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Records a single pending press. A new press overwrites the previous one, whose up event is
    /// then never sent.
    /// </summary>
    private void HandlePointerDownAndUp(InputControl inputControl, MonoBehaviour targetObj, BasePointer[] basePointerArr)
    {
        if (!showMouse) return;
        virtualMouseDownObj = targetObj;
        pressedInputControl = inputControl;
        for (int i = 0; i < basePointerArr.Length; i++)
        {
            basePointerArr[i].OnPointerDown(pointerEventData);
        }
    }

    /// <summary>
    /// Called every Console frame. Components are fetched again at release time, and the pending
    /// state is cleared before the OnPointerUp calls.
    /// </summary>
    public void CheckOnPointerUp()
    {
        if (!showMouse) return;
        if (pressedInputControl != null && pressedInputControl.WasReleased)
        {
            pressedInputControl = null;
            if (virtualMouseDownObj != null)
            {
                var basePointerArr = virtualMouseDownObj.GetComponents<BasePointer>();
                virtualMouseDownObj = null;
                if (basePointerArr != null && basePointerArr.Length > 0)
                {
                    for (int j = 0; j < basePointerArr.Length; j++)
                    {
                        basePointerArr[j].OnPointerUp(pointerEventData);
                    }
                }
            }
        }
    }


    public void SetLockState(bool lockMouse)
    {
        this.lockMouse = lockMouse;
    }

    /// <summary>
    /// Ignored outside Console mode, so the flag and the image stay as they were there.
    /// </summary>
    public void SetShowState(bool showMouse)
    {
        if (GameController.manager.operatingMode != OperatingMode.Console) return;
        this.showMouse = showMouse;
        mouseImage.gameObject.SetActiveFast(showMouse);
    }

    public void SetFadeState(float alpha, float duration = 0f)
    {
        if (GameController.manager.operatingMode != OperatingMode.Console) return;
        // Fades the Image on the cursor's first child, which must exist.
        mouseImage.transform.GetChild(0).GetComponent<Image>().DOFade(alpha, duration);
    }

    public void SetPosition(GameObject go)
    {
        // Jumps the cursor onto go and refreshes pointerEventData at once, so a ClickMouse in the
        // same frame hits go. Unlike the state setters above, this also works outside Console
        // mode.
        mouseImage.transform.localPosition = Util.GetRelativePositionInUI(GameUI.instance.rectTransform, go.transform);
        pointerEventData.position = GetMousePosition();
    }
}
