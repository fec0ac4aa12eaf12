/*
 * A five-digit wheel lock whose bar slides open once every digit matches correctArr. OnEnable
 * resets the bar and digits and places each wheel; wheels report changes through SetPassword,
 * which stores the digit and rechecks the combination. The gamepad stick and the Vertical axis
 * turn the selected wheel once a base UI layer is found. After opening, disabling the lock
 * publishes OpenLockMessage, which ShortDrawer listens for.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DeskLockPassword : PasswordLock
{
    public Transform deskLockBarTrans;

    public Transform barPosition0;
    public Transform barPosition1;

    public int[] curArr;
    public int[] correctArr = new int[] { 2, 5, 4, 9, 7 };

    private bool isOpen;

    private KeystrokeLayer layer;

    private void OnEnable()
    {
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/Glovebox Close01", false);
        deskLockBarTrans.localPosition = barPosition0.localPosition;
        // Wheel positions are one higher than the stored digits, so 8 here is placed at position
        // 9; passwordInteractArr must not be longer than these five entries.
        curArr = new int[5] { 8, 0, 8, 6, 8 };
        for (int i = 0, len = passwordInteractArr.Length; i < len; i++)
        {
            passwordInteractArr[i].SetPositionY(curArr[i] + 1);
        }

        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(this.transform);
            // The ContainsKey checks keep a repeated enable from registering the same handlers
            // twice on one layer.
            if (!layer.handleDownDict.ContainsKey(InControl.InputControlType.LeftStickY))
            {
                layer.RegisterHandle(InControl.InputControlType.LeftStickY, null, (inputControl) =>
                {
                    if (((InControl.OneAxisInputControl)inputControl).Value > 0.02f)
                    {
                        passwordInteractArr[handleSelectGroup.selectedItem.index].MoveUp();
                    }
                    else if (((InControl.OneAxisInputControl)inputControl).Value < -0.02f)
                    {
                        passwordInteractArr[handleSelectGroup.selectedItem.index].MoveDown();
                    }
                });
            }
            
            if (!layer.axisDict.ContainsKey("Vertical"))
            {
                layer.RegisterAxis("Vertical", () =>
                {
                    // Vertical input is ignored while the horizontal magnitude is larger.
                    if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) > Mathf.Abs(Input.GetAxisRaw("Vertical")))
                    {
                        return;
                    }
                    passwordInteractArr[handleSelectGroup.selectedItem.index].MoveUp();

                }, () =>
                {
                    if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) > Mathf.Abs(Input.GetAxisRaw("Vertical")))
                    {
                        return;
                    }
                    passwordInteractArr[handleSelectGroup.selectedItem.index].MoveDown();
                });
            }
        }, () =>
        {
            return KeystrokeManager.FindBaseUILayer(this.transform) != null;
        });
    }
    private void OnDisable()
    {
        if (isOpen)
        {
            QA.msgHub.Publish(new OpenLockMessage());
        }
    }
    public override void SetPassword(int index, int password)
    {
        // Stored one lower than reported: a wheel reporting 3 at index 0 stores 2, which matches
        // correctArr[0].
        curArr[index] = password - 1;
        CheckCorrect();
    }

    private void CheckCorrect()
    {
        if (isOpen)
        {
            return;
        }
        var isCorrect = true;
        for (int i = 0; i < curArr.Length; i++)
        {
            if (curArr[i] != correctArr[i])
            {
                isCorrect = false;
                break;
            }
        }
        if (isCorrect)
        {
            // isOpen, the tip and the sound follow only when the one-second linear bar tween
            // completes.
            deskLockBarTrans.DOLocalMoveX(barPosition1.localPosition.x, 1.0f).SetEase(Ease.Linear).OnComplete(() =>
            {
                isOpen = true;
                QA.dialogUI.ShowTip("100002_dialog_346", null);
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/openLock", false);
            });
        }
    }
}
