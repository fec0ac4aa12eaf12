/*
 * Snaps a vertical ScrollRect between its two ends, top (normalized 1) and bottom (0), so the view
 * rests at one of them. Drags, the arrow buttons and the mouse wheel set a target and a moving
 * flag. Update then eases toward that target and blocks free scrolling while it moves. A console
 * navigation input jumps straight to an end instead. The static isTop is shared with other classes
 * and is reapplied to the arrow visuals every frame. The tip UI shows when the view settles at the
 * bottom.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Util;
using InControl;

public class TheaterScrollView : BaseDrag
{
    public ScrollRect scrollRect;
    public TipUI tipUI;
    public Image upArrowsImage;
    public Image downArrowsImage;
    public Button upArrowsBtn;
    public Button downArrowsBtn;
    public GameObject consoleArrowsObj;
    /// <summary>
    /// Static, so all instances share it and other classes read it; true means the view is at or
    /// heading to the top.
    /// </summary>
    public static bool isTop = true;
    /// <summary>
    /// Distance along y, in UI units, that a drag must exceed before its direction picks the end
    /// instead of the nearer end.
    /// </summary>
    public float mouseMoveDistance = 200;

    float maxScrollWheelTimer = 0.1f; //鼠标滑轮的检测间隔
    bool firstScroll = true; //是否是第一次滑动滑轮

    Vector3 endPos;
    Vector3 startPos;
    float diffValue;
    float scrollWheelTimer;
    /// <summary>
    /// Wheel input summed over the current burst of scrolling, compared against ±0.3 when the burst
    /// ends.
    /// </summary>
    float totalScrollWheel;
    bool isMoving;
    /// <summary>
    /// End (0 or 1) the view was nearer when the current wheel burst began.
    /// </summary>
    float lastNormalizePosition;
    float targetNormalizedPosition;

    KeystrokeLayer layer;

    void Start()
    {
        upArrowsBtn.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayEffect("Music/0 Prologue/interactive1");
            Move(1, true);
        });
        downArrowsBtn.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayEffect("Music/0 Prologue/interactive1");
            Move(0, false);
        });
    }

    void OnEnable()
    {
        // Registration waits until the second delegate finds a base UI layer above this transform.
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            layer.RegisterHandle(InputControlType.NAV_BUTTON_UP, (InputControl) =>
            {
                // Ignored while the console arrows are hidden or this component is disabled, as
                // TheaterTapeInteraction does in console mode.
                if (!consoleArrowsObj.activeInHierarchy || !this.enabled)
                {
                    return;
                }

                // Values within ±0.02 count as no input; positive jumps to the top with no easing,
                // negative jumps to the bottom and shows the tip.
                if (InputControl.Value > 0.02f)
                {
                    tipUI.gameObject.SetActiveFast(false);
                    scrollRect.verticalNormalizedPosition = 1;
                    isTop = true;
                }
                else if (InputControl.Value < -0.02f)
                {
                    tipUI.gameObject.SetActiveFast(true);
                    scrollRect.verticalNormalizedPosition = 0;
                    isTop = false;
                }
            });
        }, () => KeystrokeManager.FindBaseUILayer(transform) != null);
    }

    #region 事件

    public override void OnBeginDrag(PointerEventData eventData)
    {
        startPos = GameController.manager.uiCanvas.gameObject.GetUIPos();
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        endPos = GameController.manager.uiCanvas.gameObject.GetUIPos();
        diffValue = Mathf.Abs(endPos.y - startPos.y);
        // With the default 200, an upward drag of 250 goes to the bottom (0) and a downward one to
        // the top; a drag of 150 snaps to the nearer end instead.
        if (diffValue > mouseMoveDistance)
        {
            if (endPos.y - startPos.y > 0)
            {
                Move(0, false);
            }
            else
            {
                Move(1, true);
            }
        }
        else
        {
            // One minus the position is the distance from the top; position 0.3 gives 0.7, which
            // is over 0.5, so it snaps to the bottom.
            if (1 - scrollRect.verticalNormalizedPosition > 0.5f)
            {
                Move(0, false);
            }
            else
            {
                Move(1, true);
            }
        }
    }

    #endregion


    #region 功能

    /// <summary>
    /// Only sets the target and flag; Update does the easing, so a call during a move just
    /// retargets it.
    /// </summary>
    void Move(float verticalNormalizedPosition, bool isTop)
    {
        isMoving = true;
        targetNormalizedPosition = verticalNormalizedPosition;
        SetArrowState(isTop);
    }

    /// <summary>
    /// At the top the up arrow dims to 0.2 and can't be clicked while the down arrow stays at 0.8
    /// and clickable; at the bottom it is the reverse.
    /// </summary>
    void SetArrowState(bool isTop)
    {
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            consoleArrowsObj.SetActiveFast(true);
            upArrowsBtn.gameObject.SetActiveFast(false);
            downArrowsBtn.gameObject.SetActiveFast(false);
        }
        else
        {
            upArrowsBtn.gameObject.SetActiveFast(true);
            downArrowsBtn.gameObject.SetActiveFast(true);
            consoleArrowsObj.SetActiveFast(false);
        }
        TheaterScrollView.isTop = isTop;
        if (isTop)
        {
            upArrowsImage.DOFade(0.2f, 0);
            downArrowsImage.DOFade(0.8f, 0);
        }
        else
        {
            upArrowsImage.DOFade(0.8f, 0);
            downArrowsImage.DOFade(0.2f, 0);
        }

        upArrowsBtn.interactable = !isTop;
        downArrowsBtn.interactable = isTop;
    }

    #endregion

    void Update()
    {
        // Runs every frame so the arrows follow isTop however it changed, including from the
        // console handler.
        SetArrowState(isTop);

        if (!isMoving)
        {
            var scrollWheel = Input.GetAxis("Mouse ScrollWheel");
            if (!Mathf.Approximately(scrollWheel, 0))
            {
                // The first wheel tick of a burst rounds the current position to 0 or 1 as the
                // starting end.
                if (firstScroll)
                {
                    firstScroll = false;
                    if (scrollRect.verticalNormalizedPosition >= 0.5f)
                    {
                        lastNormalizePosition = 1;
                    }
                    else
                    {
                        lastNormalizePosition = 0;
                    }
                }

                totalScrollWheel += scrollWheel;
                scrollWheelTimer = 0;
            }
            else
            {
                scrollWheelTimer += Time.deltaTime;
            }

            // A burst ends after more than 0.1 s without wheel input. Starting at the bottom,
            // ticks summing to 0.4 flip the target to 1, while 0.2 keeps it at 0.
            if (scrollWheelTimer > maxScrollWheelTimer && !firstScroll)
            {
                if (totalScrollWheel > 0.3f && Mathf.Approximately(lastNormalizePosition, 0))
                {
                    targetNormalizedPosition = 1 - lastNormalizePosition;
                    SetArrowState(true);
                }
                else if (totalScrollWheel < -0.3f && Mathf.Approximately(lastNormalizePosition, 1))
                {
                    targetNormalizedPosition = 1 - lastNormalizePosition;
                    SetArrowState(false);
                }
                else
                {
                    targetNormalizedPosition = lastNormalizePosition;
                }
                scrollWheelTimer = 0;
                totalScrollWheel = 0;
                firstScroll = true;
                isMoving = true;
            }
        }
        else
        {
            // Closes 10·deltaTime of the remaining gap each frame, about a sixth at 60 fps.
            scrollRect.verticalNormalizedPosition = Mathf.Lerp(scrollRect.verticalNormalizedPosition, targetNormalizedPosition, Time.deltaTime * 10);
            // Within 0.01 it snaps exactly, stops, and shows the tip only when the target is the
            // bottom.
            if (Mathf.Abs(scrollRect.verticalNormalizedPosition - targetNormalizedPosition) < 0.01f)
            {
                scrollRect.verticalNormalizedPosition = targetNormalizedPosition;
                isMoving = false;
                tipUI.gameObject.SetActiveFast(Mathf.Approximately(targetNormalizedPosition, 0));
            }
        }
        scrollRect.vertical = !isMoving;
    }
}
