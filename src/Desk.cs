/*
 * Keeps a vertically scrolling desk view parked at one of two ends, top (normalized 1) or bottom
 * (0). Drags, the mouse wheel, the four buttons and the right stick each pick an end. Move, or the
 * wheel code in Update, stores a target and sets isMoving, and Update then eases scrollRect toward
 * it with manual scrolling off until it arrives. The shared isTop flag feeds SetArrowState, which
 * Update reapplies every frame to set arrow visibility per operating mode, arrow alpha and which
 * buttons can be pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Desk : BaseDrag
{
    public Image deskTopImage;
    public Image deskBttomImage;

    public Image upArrowsImage;
    public Image downArrowsImage;
    public GameObject consoleArrowsObj;

    public ScrollRect scrollRect;

    public Button topClickBtn;
    public Button downClickBtn;
    public Button upArrowsBtn;
    public Button downArrowsBtn;

    public GameObject tipUIUp;
    public GameObject tipUIDown;

    public GameObject clickTipObj;

    private Vector3 startPos;
    private Vector3 endPos;
    private float diffValue;

    public float moveTime = 0.3f;
    public float mouseMoveDistance = 200f;

    private bool isTop = true;

    private KeystrokeLayer layer;

    private void OnEnable()
    {
        tipUIUp.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console);
        tipUIDown.SetActiveFast(false);
        scrollRect.verticalNormalizedPosition = 1f;
        isTop = true;

        // The layer lookup waits until the second delegate reports that a base UI layer exists
        // above this transform.
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(this.transform);
            layer.RegisterHandle(InControl.InputControlType.RightStickY, (inputControl) =>
            {
                // A dead zone of 0.02 ignores small stick values, and the stick jumps the view
                // straight to an end instead of going through Move's easing.
                if (((InControl.OneAxisInputControl)inputControl).Value > 0.02f)
                {
                    scrollRect.verticalNormalizedPosition = 1;
                    tipUIDown.SetActiveFast(false);
                    tipUIUp.SetActiveFast(true);
                   
                    isTop = true;
                }
                else if (((InControl.OneAxisInputControl)inputControl).Value < -0.02f)
                {
                    scrollRect.verticalNormalizedPosition = 0;
                    tipUIUp.SetActiveFast(false);
                    tipUIDown.SetActiveFast(true);
                    isTop = false;
                }
            }, null);
        }, () =>
        {
            return KeystrokeManager.FindBaseUILayer(this.transform) != null;
        });

        deskMidMsgInfo = DataUtil.GetMidMsgInfo<DeskMidMsgInfo>("clickDesk");
        // count rises by one on every enable, so the click hint first appears on the second
        // opening, and only while the tutorial has not been marked shown (reaching the bottom in
        // Update marks it).
        deskMidMsgInfo.count++;
        clickTipObj.SetActiveFast(!deskMidMsgInfo.showTutorial && deskMidMsgInfo.count >= 2);
    }

    private void OnDisable()
    {
        QA.keystrokeMan.RemoveLayer(layer);
    }

    private void Start()
    {
        topClickBtn.onClick.AddListener(() =>
        {
            Move(1, true);
        });

        downClickBtn.onClick.AddListener(() =>
        {
            Move(0, false);
        });

        upArrowsBtn.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayEffect("Music/0 Prologue/interactive1", false);
            Move(1, true);
        });
        downArrowsBtn.onClick.AddListener(() =>
        {
            SoundManager.instance.PlayEffect("Music/0 Prologue/interactive1", false);
            Move(0, false);
        });
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        // Both click areas are disabled for the drag, so a drag that ends over one does not also
        // count as a click; OnEndDrag turns them back on before Move sets them per end.
        topClickBtn.interactable = false;
        downClickBtn.interactable = false;
        startPos = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        topClickBtn.interactable = true;
        downClickBtn.interactable = true;
        endPos = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);
        // A long vertical travel picks an end by direction, and a short one snaps to the nearer
        // end. Example: startPos.y 100 and endPos.y 350 give 250 > 200 with a positive difference,
        // so the view goes to the bottom; a short drag at position 0.3 gives 1 - 0.3 = 0.7 > 0.5,
        // which also picks the bottom.
        diffValue = Mathf.Abs(endPos.y - startPos.y);
        if (diffValue > mouseMoveDistance)
        {
            if ((endPos.y - startPos.y) > 0)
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
            if (1f - scrollRect.verticalNormalizedPosition > 0.5f)
            {
                Move(0, false);
            }
            else
            {
                Move(1, true);
            }
        }
    }

    // 0 - 1
    private bool isMoving = false;
    private float lastNormalizePosition;
    private float targetNormalizedPosition;

    /// <summary>
    /// 移动到垂直位置
    /// </summary>
    /// <param name="verticalNormalizedPosition">垂直位置 （1=顶部 0=底部） </param>
    private void Move(float verticalNormalizedPosition, bool isTop)
    {
        // Only the target and flag are set here; Update does the easing while isMoving stays set.
        isMoving = true;
        targetNormalizedPosition = verticalNormalizedPosition;
        SetArrowState(isTop);
    }

    private void SetArrowState(bool isTop)
    {
        this.isTop = isTop;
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

        if (isTop)
        {
            upArrowsImage.DOFade(0.2f, 0f);
            downArrowsImage.DOFade(0.8f, 0f);
        }
        else
        {
            upArrowsImage.DOFade(0.8f, 0f);
            downArrowsImage.DOFade(0.2f, 0f);
        }


        // The controls leading to the end already reached are disabled, so at the top only the
        // down click area and down arrow can be pressed.
        topClickBtn.interactable = !isTop;
        upArrowsBtn.interactable = !isTop;
        downClickBtn.interactable = isTop;
        downArrowsBtn.interactable = isTop;
    }

    private float scrollWheelTimer = 0f;
    private float totalScrollWheel = 0f;
    private float maxScrollWheelTimer = 0.1f;
    /// <summary>
    /// Wheel input is batched: the first tick records the nearer end, ticks add up in
    /// totalScrollWheel, and the batch resolves once no tick has come for more than
    /// maxScrollWheelTimer seconds.
    /// </summary>
    private bool firstScroll = true;

    DeskMidMsgInfo deskMidMsgInfo;

    private void Update()
    {
        SetArrowState(isTop);
        if (!isMoving)
        {
            var scrollWheel = Input.GetAxis("Mouse ScrollWheel");

            bool hasScroll = !Mathf.Approximately(scrollWheel, 0f);

            if (hasScroll)
            {
                if (firstScroll)
                {
                    firstScroll = false;
                    lastNormalizePosition = scrollRect.verticalNormalizedPosition >= 0.5f ? 1 : 0;
                }
                totalScrollWheel += scrollWheel;
                scrollWheelTimer = 0f;
            }
            else
            {
                scrollWheelTimer += Time.deltaTime;
            }

            if (scrollWheelTimer > maxScrollWheelTimer && !firstScroll)
            {
                // Example: at the bottom (lastNormalizePosition 0) a batch summing 0.1 exceeds
                // 0.05 and heads to 1 - 0 = 1; a batch that is too small or points past the
                // current end sends the view back to where it started.
                if (totalScrollWheel > 0.05f && Mathf.Approximately(lastNormalizePosition, 0))
                {
                    targetNormalizedPosition = 1 - lastNormalizePosition;
                    tipUIUp.SetActiveFast(true);
                    tipUIDown.SetActiveFast(false);
                    SetArrowState(true);
                }
                else if (totalScrollWheel < -0.05 && Mathf.Approximately(lastNormalizePosition, 1))
                {
                    targetNormalizedPosition = 1 - lastNormalizePosition;
                    tipUIUp.SetActiveFast(false);
                    tipUIDown.SetActiveFast(true);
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
            // Each frame closes a deltaTime * 10 share of the remaining gap, about a sixth at 60
            // frames per second, and the last 0.01 is snapped so isMoving can end.
            scrollRect.verticalNormalizedPosition = Mathf.Lerp(scrollRect.verticalNormalizedPosition, targetNormalizedPosition, Time.deltaTime * 10);
            if (Mathf.Abs(scrollRect.verticalNormalizedPosition - targetNormalizedPosition) < 0.01f)
            {
                scrollRect.verticalNormalizedPosition = targetNormalizedPosition;
                isMoving = false;
            }
        }
        // Manual dragging of the ScrollRect is off while easing runs.
        scrollRect.vertical = !isMoving;

        if (scrollRect.verticalNormalizedPosition < 0.01f)
        {
            deskMidMsgInfo.showTutorial = true;
            clickTipObj.SetActiveFast(false);
        }
    }
}
