/*
 * Drives controller-style navigation and activation over a list of tip items while the game is in
 * Console mode. The selection lives in the static selectedTipItem field. OnEnable waits until a
 * base keystroke layer can be found above this object. It saves that layer's current Action1 and
 * axis callbacks, then installs its own handlers: a click, a long press and four-way movement.
 * OnDisable puts the saved callbacks back. SelectNextTip replaces a missing or hidden selection;
 * it runs after enabling and on every RefreshTipUIMessage. Update shows the canvas group and
 * drives the long-press slider.
 */
using System.Collections.Generic;
using UnityEngine;
using TinyMessenger;
using InControl;
public class TipUI : MonoBehaviour
{
    /// <summary>
    /// Static, so every TipUI instance shares one selection. Each input handler returns early while
    /// it is null.
    /// </summary>
    public static TipItem selectedTipItem;
    /// <summary>
    /// Set to true on every enable; each input handler does nothing while it is false.
    /// </summary>
    public static bool isInteractable;

    public CanvasGroup cg;
    public List<TipItem> tipItemList;
    /// <summary>
    /// Kept so OnDestroy can unsubscribe. The subscription is made in Start and is not tied to
    /// enable or disable.
    /// </summary>
    TinyMessageSubscriptionToken token;
    void Start()
    {
        // On refresh the selection is only replaced when it is null or no longer visible (see
        // SelectNextTip).
        token = QA.msgHub.Subscribe<RefreshTipUIMessage>((RefreshTipUIMessage m) =>
        {
            SelectNextTip();
        });
    }

    /// <summary>
    /// These hold the layer's handlers from before TipUI overrides them, so OnDisable can
    /// re-register them afterwards.
    /// </summary>
    Util.InputControlParamFunction action1UpCallback;
    Util.InputControlParamFunction action1DownCallback;
    Util.InputControlParamFunction action1PressCallback;

    Util.NoneParamFunction verticalUpCallback;
    Util.NoneParamFunction verticalDownCallback;
    Util.NoneParamFunction horizontalUpCallback;
    Util.NoneParamFunction horizontalDownCallback;

    public void OnEnable()
    {
        isInteractable = true;
        // The layer setup below is deferred with the condition at the end of this call, that
        // FindBaseUILayer returns a layer.
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(this.transform);
            // Captured before RegisterHandle and RegisterAxis replace them; without this OnDisable
            // would have nothing to restore.
            action1UpCallback = layer.GetHandleCallback(InputControlType.Action1, "Up");
            action1DownCallback = layer.GetHandleCallback(InputControlType.Action1, "Down");
            action1PressCallback = layer.GetHandleCallback(InputControlType.Action1, "Press");

            verticalUpCallback = layer.GetDirectionCallback("Vertical", true);
            verticalDownCallback = layer.GetDirectionCallback("Vertical", false);

            horizontalUpCallback = layer.GetDirectionCallback("Horizontal", true);
            horizontalDownCallback = layer.GetDirectionCallback("Horizontal", false);

            // The down handler is null and the logic is the up handler (matching the order used in
            // OnDisable), so activation happens on release.
            layer.RegisterHandle(InputControlType.Action1, null, (InputControl inputControl) =>
            {
                if (!selectedTipItem || !isInteractable)
                {
                    return;
                }
                selectedTipItem.ClickSelf();

                // For ITEM feedback the advance waits 1.1 seconds; otherwise it runs at once.
                // Either way the selection only moves if the clicked tip is now hidden.
                if (QA.articleMan.GetCurFeedback(selectedTipItem.clickableUI.BaseInfo).type == ArticleFeedbackType.ITEM)
                {
                    Util.DelayExecuteWithSecond(1.1f, () => { SelectNextTip(); });
                }
                else
                {
                    SelectNextTip();
                }
            });

            // The long-press threshold is 2.2 seconds. Update fills the slider at half a unit per
            // second, so it reaches 1 at 2 seconds, before this fires. Firing opens the tool UI
            // and resets the slider.
            layer.RegisterHandlePress(InputControlType.Action1, 2.2f, (InputControl inputControl) =>
            {
                if (!selectedTipItem || !isInteractable)
                {
                    return;
                }
                if (selectedTipItem.CanUseTool)
                {
                    GameUI.instance.toolUI.Show(false);
                    selectedTipItem.UpdatePressSlider(0f);
                }
            });

            // The first lambda moves up and the second moves down, matching the true/false
            // direction callbacks captured above.
            layer.RegisterAxis("Vertical", () =>
            {
                if (!selectedTipItem || !isInteractable)
                {
                    return;
                }
                int index = -1;
                float distance = float.MaxValue;
                // A mostly horizontal push is ignored here. For example, H=0.8 and V=0.5 returns.
                // At equal magnitudes both this check and the horizontal one let the move through.
                if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) > Mathf.Abs(Input.GetAxisRaw("Vertical")))
                {
                    return;
                }
                // An explicit visible upItem link wins over the geometric search.
                if (selectedTipItem.upItem && selectedTipItem.upItem.ShouldShow)
                {
                    selectedTipItem = selectedTipItem.upItem;
                    return;
                }
                // Among visible items strictly above in GameUI-relative coordinates, it picks the
                // nearest by 2D distance, which may be far to the side. If none is found, index
                // stays -1 and the selection is unchanged.
                Vector3 curPos = Util.GetRelativePositionInUI(GameUI.instance.rectTransform, selectedTipItem.clickableUI.transform);
                for (int i = 0; i < tipItemList.Count; i++)
                {
                    Vector3 anotherPos = Util.GetRelativePositionInUI(GameUI.instance.rectTransform, tipItemList[i].clickableUI.transform);
                    if (tipItemList[i] != selectedTipItem && anotherPos.y > curPos.y && Vector2.Distance(anotherPos, curPos) < distance && tipItemList[i].ShouldShow)
                    {
                        distance = Vector2.Distance(anotherPos, curPos);
                        index = i;
                    }
                }
                if (index != -1)
                {
                    selectedTipItem = tipItemList[index];
                }
            }, () =>
            {
                if (!selectedTipItem || !isInteractable)
                {
                    return;
                }
                int index = -1;
                float distance = float.MaxValue;
                if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) > Mathf.Abs(Input.GetAxisRaw("Vertical")))
                {
                    return;
                }
                // Mirror of the up case: the visible downItem link first, otherwise the nearest
                // visible item with a smaller y.
                if (selectedTipItem.downItem && selectedTipItem.downItem.ShouldShow)
                {
                    selectedTipItem = selectedTipItem.downItem;
                    return;
                }
                Vector3 curPos = Util.GetRelativePositionInUI(GameUI.instance.rectTransform, selectedTipItem.clickableUI.transform);
                for (int i = 0; i < tipItemList.Count; i++)
                {
                    Vector3 anotherPos = Util.GetRelativePositionInUI(GameUI.instance.rectTransform, tipItemList[i].clickableUI.transform);
                    if (tipItemList[i] != selectedTipItem && anotherPos.y < curPos.y && Vector2.Distance(anotherPos, curPos) < distance && tipItemList[i].ShouldShow)
                    {
                        distance = Vector2.Distance(anotherPos, curPos);
                        index = i;
                    }
                }
                if (index != -1)
                {
                    selectedTipItem = tipItemList[index];
                }
            }, null);

            layer.RegisterAxis("Horizontal", () =>
            {
                if (!selectedTipItem || !isInteractable)
                {
                    return;
                }
                int index = -1;
                float distance = float.MaxValue;
                // The opposite test to the vertical handlers: a mostly vertical push is ignored.
                if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) < Mathf.Abs(Input.GetAxisRaw("Vertical")))
                {
                    return;
                }
                if (selectedTipItem.rightItem && selectedTipItem.rightItem.ShouldShow)
                {
                    selectedTipItem = selectedTipItem.rightItem;
                    return;
                }
                // Unlike the vertical search, this one compares world-space transform positions.
                // It does not use GetRelativePositionInUI.
                for (int i = 0; i < tipItemList.Count; i++)
                {
                    if (tipItemList[i] != selectedTipItem && tipItemList[i].clickableUI.transform.position.x > selectedTipItem.clickableUI.transform.position.x && Vector2.Distance(tipItemList[i].clickableUI.transform.position, selectedTipItem.clickableUI.transform.position) < distance && tipItemList[i].ShouldShow)
                    {
                        distance = Vector2.Distance(tipItemList[i].clickableUI.transform.position, selectedTipItem.clickableUI.transform.position);
                        index = i;
                    }
                }
                if (index != -1)
                {
                    selectedTipItem = tipItemList[index];
                }
            }, () =>
            {
                if (!selectedTipItem || !isInteractable)
                {
                    return;
                }
                int index = -1;
                float distance = float.MaxValue;
                if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) < Mathf.Abs(Input.GetAxisRaw("Vertical")))
                {
                    return;
                }
                if (selectedTipItem.leftItem && selectedTipItem.leftItem.ShouldShow)
                {
                    selectedTipItem = selectedTipItem.leftItem;
                    return;
                }
                for (int i = 0; i < tipItemList.Count; i++)
                {
                    if (tipItemList[i] != selectedTipItem && tipItemList[i].clickableUI.transform.position.x < selectedTipItem.clickableUI.transform.position.x && Vector2.Distance(tipItemList[i].clickableUI.transform.position, selectedTipItem.clickableUI.transform.position) < distance && tipItemList[i].ShouldShow)
                    {
                        distance = Vector2.Distance(tipItemList[i].clickableUI.transform.position, selectedTipItem.clickableUI.transform.position);
                        index = i;
                    }
                }
                if (index != -1)
                {
                    selectedTipItem = tipItemList[index];
                }
            }, null);
        }, () => { 
            return KeystrokeManager.FindBaseUILayer(this.transform) != null; 
        });
        
        
        // The selection is cleared, then picked only once every tip's clickableUI reports a
        // BaseInfo. This keeps ShouldShow from being read on uninitialised tips.
        selectedTipItem = null;
        Util.DelayExecute(() =>
        {
            SelectNextTip();
        }, () => {
            return AllClickableInit();
        });
    }

    /// <summary>
    /// Returns false at the first tip whose BaseInfo is null; an empty list yields true.
    /// </summary>
    bool AllClickableInit()
    {
        bool AllClickableInit = true;
        for (int i = 0; i < tipItemList.Count; i++)
        {
            if (tipItemList[i].clickableUI.BaseInfo == null)
            {
                AllClickableInit = false;
                break;
            }
        }
        return AllClickableInit;
    }

    /// <summary>
    /// Keeps a visible selection. Otherwise it takes the first visible tip in list order, or null
    /// if none. Example: [A hidden, B shown, C shown] with no selection gives B.
    /// </summary>
    void SelectNextTip()
    {
        if (!selectedTipItem || !selectedTipItem.ShouldShow)
        {
            int index = -1;
            for (int i = 0; i < tipItemList.Count; i++)
            {
                if (tipItemList[i].ShouldShow)
                {
                    index = i;
                    break;
                }
            }
            if (index != -1)
            {
                selectedTipItem = tipItemList[index];
            }
            else
            {
                selectedTipItem = null;
            }
        }
    }

    /// <summary>
    /// Assigned only inside the deferred setup, so it is null until then; Update and OnDisable
    /// check for that.
    /// </summary>
    public KeystrokeLayer layer;
    void Update()
    {
        // Runs every frame, so the panel follows operating-mode changes immediately.
        Util.SetCanvasGroupState(cg, GameController.manager.operatingMode == OperatingMode.Console);
        if (selectedTipItem == null || layer == null)
        {
            return;
        }
        if (selectedTipItem.CanUseTool)
        {
            // A value of zero means Action1 is not being held. Otherwise it is the press start on
            // the realtimeSinceStartup clock.
            float time = layer.GetHandlePressClickTime(InputControlType.Action1);
            if (!Mathf.Approximately(time, 0f))
            {
                // For example, a press started 1 second ago gives 0.5, and 2 seconds gives 1.
                selectedTipItem.UpdatePressSlider((Time.realtimeSinceStartup - time) / 2f);
            }
            else
            {
                selectedTipItem.UpdatePressSlider(0f);
            }
        }
    }


    private void OnDisable()
    {
        // If the deferred setup never ran, nothing was overridden and there is nothing to restore.
        if (layer == null)
        {
            return;
        }
        // Each input gets its saved callbacks back if any existed; otherwise TipUI's handler is
        // removed so it does not outlive this component.
        if(action1UpCallback != null || action1DownCallback != null)
        {
            layer.RegisterHandle(InputControlType.Action1, action1DownCallback, action1UpCallback);
        }
        else
        {
            layer.UnRegisterHandle(InputControlType.Action1);
        }

        if (action1PressCallback != null)
        {
            layer.RegisterHandlePress(InputControlType.Action1, 2f, action1PressCallback);
        }
        else
        {
            layer.UnRegisterHandlePress(InputControlType.Action1);
        }
        if (verticalUpCallback != null || verticalDownCallback != null)
        {
            layer.RegisterAxis("Vertical", verticalUpCallback, verticalDownCallback, null);
        }
        else
        {
            layer.UnRegisterAxis("Vertical");
        }

        if (horizontalUpCallback != null || horizontalDownCallback != null)
        {
            layer.RegisterAxis("Horizontal", horizontalUpCallback, horizontalDownCallback, null);
        }
        else
        {
            layer.UnRegisterAxis("Horizontal");
        }
    }

    private void OnDestroy()
    {
        // Pairs with the subscription made in Start.
        QA.msgHub.Unsubscribe(token);
    }
}
