/*
 * Turns a drag on a knob into one of eight directions. OnPointerDown records where the pointer
 * started. Update then moves the knob by half the pointer offset, fixes a direction once the
 * pointer is more than 40 units away, and limits the knob to that axis or diagonal. When the
 * knob's offset reaches 80 units, it calls the callback given to Init. GetData maps the chosen
 * direction to a code, while Select and MoveToCenter animate the knob and block dragging while
 * they run.
 */
using UnityEngine; using Cysharp.Threading.Tasks; using UnityEngine.UI; using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine.Events;
using InControl;
using TinyMessenger;
using UnityEngine.EventSystems;

public class PasswordLockerCenter : BasePointer
{
    public bool canClick = true;

    private Vector3 centerPosition;

    private Vector2 mouseStartPosition;

    private bool isDragging;

    /// <summary>
    /// limitX and limitY are each -1, 0 or 1 for the direction fixed in the current drag. When both
    /// are 0, no direction has been chosen yet.
    /// </summary>
    private int limitX;

    private int limitY;

    private Util.NoneParamFunction finishCallback;

    private bool isPlayingTween;

    private void Start()
    {
        centerPosition = base.transform.localPosition;
    }

    public void Init(Util.NoneParamFunction callback)
    {
        finishCallback = callback;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        if (isDragging)
        {
            isDragging = false;
            // Releasing the pointer snaps the knob home and clears the direction, so the next drag
            // starts fresh.
            base.transform.localPosition = centerPosition;
            limitX = 0;
            limitY = 0;
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        // Drags start only when clicks are allowed and no Select tween is moving the knob.
        if (canClick && !isPlayingTween)
        {
            isDragging = true;
            mouseStartPosition = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);
        }
    }

    /// <summary>
    /// Codes run clockwise from up: 0 up, 1 up-right, 2 right, 3 down-right, 4 down, 5 down-left, 6
    /// left, 7 up-left. With no direction chosen, the result falls through to 0, the same as up.
    /// </summary>
    public int GetData()
    {
        if (limitX == 0 && limitY == 1)
        {
            return 0;
        }
        if (limitX == 1 && limitY == 1)
        {
            return 1;
        }
        if (limitX == 1 && limitY == 0)
        {
            return 2;
        }
        if (limitX == 1 && limitY == -1)
        {
            return 3;
        }
        if (limitX == 0 && limitY == -1)
        {
            return 4;
        }
        if (limitX == -1 && limitY == -1)
        {
            return 5;
        }
        if (limitX == -1 && limitY == 0)
        {
            return 6;
        }
        if (limitX == -1 && limitY == 1)
        {
            return 7;
        }
        return 0;
    }

    private void Update()
    {
        if (isDragging)
        {
            // This is only a temporary offset at half the pointer delta. Each branch below either
            // adds centerPosition or rebuilds the position from it.
            base.transform.localPosition = (Util.GetUIPos(GameController.manager.uiCanvas.gameObject) - mouseStartPosition) / 2f;
            Vector2 vector = Util.GetUIPos(GameController.manager.uiCanvas.gameObject) - new Vector2(mouseStartPosition.x, mouseStartPosition.y);
            // 1600 is 40 squared, so a direction is picked once, when the pointer first moves more
            // than 40 units away. For example, a delta of (30, 40) has length 50, is 36.87° from
            // up and 53.13° from right, and is near neither axis. That gives limitX 1 and limitY
            // 1, which is code 1.
            if (limitX == 0 && limitY == 0 && Mathf.Pow(vector.x, 2f) + Mathf.Pow(vector.y, 2f) > 1600f)
            {
                float num = Vector2.Angle(vector, Vector2.up);
                float num2 = Vector2.Angle(vector, Vector2.right);
                limitX = ((num2 <= 90f) ? 1 : (-1));
                limitY = ((num <= 90f) ? 1 : (-1));
                // Within 22.5° of the vertical axis, the horizontal part is dropped, giving pure
                // up or down. The next check does the same for the horizontal axis.
                if (num <= 22.5f || num >= 157.5f)
                {
                    limitX = 0;
                }
                if (num2 <= 22.5f || num2 >= 157.5f)
                {
                    limitY = 0;
                }
            }
            else if (Mathf.Pow(vector.x, 2f) + Mathf.Pow(vector.y, 2f) <= 1600f)
            {
                limitX = 0;
                limitY = 0;
            }
            if (limitX == 0 && limitY == 0)
            {
                base.transform.localPosition = centerPosition + base.transform.localPosition;
                return;
            }
            float num3 = base.transform.localPosition.x;
            float num4 = base.transform.localPosition.y;
            // For a straight direction, the unused axis is zeroed, so the knob slides along one
            // line only.
            if (Mathf.Abs(limitX) + Mathf.Abs(limitY) <= 1)
            {
                if (limitX == 0)
                {
                    num3 = 0f;
                }
                if (limitY == 0)
                {
                    num4 = 0f;
                }
            }
            else
            {
                // For a diagonal, both axes take the larger magnitude with their signs. num4 uses
                // the updated num3, whose magnitude is already that maximum, so both components
                // end up equal in size.
                num3 = Mathf.Max(Mathf.Abs(num3), Mathf.Abs(num4)) * (float)limitX;
                num4 = Mathf.Max(Mathf.Abs(num3), Mathf.Abs(num4)) * (float)limitY;
            }
            base.transform.localPosition = new Vector3(centerPosition.x + num3, centerPosition.y + num4, 0f);
            // 6400 is 80 squared. The callback runs on every frame the knob stays that far out
            // while dragging, until something such as MoveToCenter clears isDragging.
            if (Mathf.Pow(num3, 2f) + Mathf.Pow(num4, 2f) >= 6400f)
            {
                finishCallback?.Invoke();
            }
        }
    }

    /// <summary>
    /// Moves to a world position in 0.5 s, then back to the local center in 0.5 s. The callback
    /// runs before isPlayingTween clears. The call is ignored while busy or when clicks are off.
    /// </summary>
    public void Select(Vector3 pos, Util.NoneParamFunction callback)
    {
        if (!isPlayingTween && canClick)
        {
            isPlayingTween = true;
            base.transform.DOMove(pos, 0.5f).SetEase(Ease.Linear).OnComplete(delegate
            {
                base.transform.DOLocalMove(centerPosition, 0.5f).OnComplete(delegate
                {
                    callback?.Invoke();
                    isPlayingTween = false;
                });
            });
        }
    }

    /// <summary>
    /// Ends any drag and blocks input during the 1 s return. canClick is set back before the
    /// callback, so a callback that turns it off, such as a failed-code reset, takes effect.
    /// </summary>
    public void MoveToCenter(Util.NoneParamFunction callback)
    {
        canClick = false;
        isDragging = false;
        base.transform.DOLocalMove(centerPosition, 1f).SetEase(Ease.Linear).OnComplete(delegate
        {
            canClick = true;
            callback?.Invoke();
        });
    }

    public void ResetSelf()
    {
        canClick = true;
        isDragging = false;
        // Snaps the knob home at once, with no tween, and turns input back on.
        base.transform.localPosition = centerPosition;
    }
}
