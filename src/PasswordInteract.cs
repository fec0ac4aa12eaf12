/*
 * Turns a vertical image strip, split into typeCount equal slots of height PasswordHeight, into a
 * scrolling wheel. A press starts a drag that moves the strip by the pointer's vertical offset
 * each frame, wrapping by typeCount-2 slots near either end. Release or disabling snaps the strip
 * to a slot centre and reports that slot, with this wheel's index, to passwordLock.SetPassword.
 * MoveUp and MoveDown step one slot and end in the same snap. canInteract blocks new drags and
 * steps until a snap has reported, and presses are ignored once passwordLock.isFinish is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// 密码点击交互
/// </summary>
public class PasswordInteract : BasePointer
{
    /// <summary>
    /// 密码数量
    /// </summary>
    public int typeCount = 12;
    /// <summary>
    /// 是否可以交互
    /// </summary>
    private bool canInteract = true;
    /// <summary>
    /// 箭头类型
    /// </summary>
    public PasswordLockType passwordLockType;
    /// <summary>
    /// 密码箱易联
    /// </summary>
    public PasswordLock passwordLock;
    /// <summary>
    /// 排序
    /// </summary>
    public int index;
    /// <summary>
    /// 图片坐标
    /// </summary>
    public RectTransform imageTrans;
    /// <summary>
    /// 是否在拖拽
    /// </summary>
    private bool isDragging;
    /// <summary>
    /// 鼠标坐标
    /// </summary>
    private float mousePositionY;
    /// <summary>
    /// 图片坐标
    /// </summary>
    private float passwordPositionY;
    /// <summary>
    /// 检测上一个坐标
    /// </summary>
    private float lastY;
    /// <summary>
    /// 移动距离
    /// </summary>
    private float moveY;
    private float timer;

    private void OnEnable()
    {
        // The virtual mouse is shown and locked while the wheel is enabled; OnDisable reverses
        // both.
        QA.virtualMouseUI.SetShowState(true);
        QA.virtualMouseUI.SetLockState(true);
    }

    /// <summary>
    /// 几分之一处有一个密码
    /// </summary>
    private float PasswordHeight { get => imageTrans.rect.height / typeCount; }
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        if (passwordLock.isFinish)
        {
            return;
        }
        if (canInteract)
        {
            canInteract = false;
            isDragging = true;
            // Stores the drag anchor: the y from Util.GetUIPos for the UI canvas, plus the strip's
            // current y, so Update can move the strip by the difference.
            mousePositionY = Util.GetUIPos(GameController.manager.uiCanvas.gameObject).y;
            passwordPositionY = imageTrans.localPosition.y;
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/CockingPushlock 3", false);
        isDragging = false;
        CheckPasswordSet();
    }


    private void OnDisable()
    {
        isDragging = false;
        // Snaps and reports the current slot, so a wheel disabled mid-drag still leaves an aligned
        // value in the lock.
        CheckPasswordSet();
        QA.virtualMouseUI.SetShowState(false);
        QA.virtualMouseUI.SetLockState(false);
    }


    private void Update()
    {
        if (isDragging)
        {
            moveY = Util.GetUIPos(GameController.manager.uiCanvas.gameObject).y - mousePositionY;

            if (timer > 0.1f)
            {
                timer = 0.0f;
                if (lastY != moveY)
                {
                    lastY = moveY;
                }
            }
            timer += Time.deltaTime;
            // The requested strip y is the y at press time plus how far the pointer has moved
            // since.
            float value = passwordPositionY + moveY;

            // Wrapping keeps the strip between one slot from either end. With typeCount 12 and
            // PasswordHeight 100, a value of 90 becomes 1090 and 1120 becomes 120. The anchors are
            // reset to the new point, so the next frame's offset starts from zero.
            if (value < PasswordHeight)
            {
                value += (typeCount - 2) * PasswordHeight;
                passwordPositionY = value;
                mousePositionY = Util.GetUIPos(GameController.manager.uiCanvas.gameObject).y;
            }
            else if (value > PasswordHeight * (typeCount - 1))
            {
                value -= (typeCount - 2) * PasswordHeight;
                passwordPositionY = value;
                mousePositionY = Util.GetUIPos(GameController.manager.uiCanvas.gameObject).y;
            }
            imageTrans.localPosition = new Vector3(imageTrans.localPosition.x, value, imageTrans.localPosition.z);
        }
    }

    private float GetPositionY(int password)
    {
        // Centre of the given slot: with PasswordHeight 100, slot 2 is at y 250.
        return password * PasswordHeight + 0.5f * PasswordHeight; ;
    }

    /// <summary>
    /// 设置坐标
    /// </summary>
    /// <param name="password"></param>
    public void SetPositionY(int password)
    {
        imageTrans.transform.localPosition = new Vector3(imageTrans.transform.localPosition.x, GetPositionY(password), imageTrans.transform.localPosition.z);
    }

    /// <summary>
    /// 检查密码
    /// </summary>
    private void CheckPasswordSet()
    {
        //判断指针是否在密码索引线上
        int passwordIndex = Mathf.FloorToInt(imageTrans.localPosition.y / PasswordHeight);

        //如果不对齐，则回到对齐线位置
        if (!Mathf.Approximately(imageTrans.localPosition.y - passwordIndex * PasswordHeight, PasswordHeight * 0.5f))
        {
            // The target is the centre of the slot the y falls in, not the nearest centre. With
            // PasswordHeight 100, y 199 is slot 1 and moves down to 150.
            float moveTargetY = GetPositionY(passwordIndex);
            // Duration is distance / 100, about 100 units per second, so moving from y 237 to 250
            // takes 0.13 s. Input stays blocked until the tween completes and the slot is
            // reported.
            imageTrans.transform.DOLocalMoveY(moveTargetY, Mathf.Abs(moveTargetY - imageTrans.localPosition.y) / 100.0f).OnComplete(
                () =>
                {
                    canInteract = true;
                    passwordLock.SetPassword(index, passwordIndex);
                }
            );
        }
        //如果能对齐，则执行原本逻辑
        else
        {
            // Already centred within Mathf.Approximately, so the slot is reported at once with no
            // tween.
            canInteract = true;
            passwordLock.SetPassword(index, passwordIndex);
        }
    }

    /// <summary>
    /// 箭头按钮上拉
    /// </summary>
    public void MoveUp()
    {
        if (canInteract)
        {
            canInteract = false;
            // At slot typeCount-2 or above, jumps back by typeCount-2 slots before stepping, so the step up
            // never leaves the wrap range used by dragging.
            if (Mathf.FloorToInt(imageTrans.localPosition.y / PasswordHeight) >= typeCount - 2)
            {
                imageTrans.localPosition = new Vector3(imageTrans.localPosition.x, imageTrans.localPosition.y - ((typeCount - 2) * PasswordHeight), imageTrans.localPosition.z);
            }
            imageTrans.DOLocalMoveY(imageTrans.localPosition.y + PasswordHeight, 0.2f).SetEase(Ease.Linear).OnComplete(
                () =>
                {
                    CheckPasswordSet();
                });
        }
    }

    /// <summary>
    /// 密码按钮下拉
    /// </summary>
    public void MoveDown()
    {
        if (canInteract)
        {
            canInteract = false;
            // Mirrors MoveUp: at slot 1 or below, the strip first jumps up by typeCount-2 slots.
            // With typeCount 12 and PasswordHeight 100, y 150 jumps to 1150 and the step ends at
            // 1050, reported as slot 10.
            if (Mathf.FloorToInt(imageTrans.localPosition.y / PasswordHeight) <= 1)
            {
                imageTrans.localPosition = new Vector3(imageTrans.localPosition.x, imageTrans.localPosition.y + ((typeCount - 2) * PasswordHeight), imageTrans.localPosition.z);
            }
            imageTrans.DOLocalMoveY(imageTrans.localPosition.y - PasswordHeight, 0.2f).SetEase(Ease.Linear).OnComplete(
                () =>
                {
                    CheckPasswordSet();
                });
        }
    }
}
