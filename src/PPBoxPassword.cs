/*
 * Runs a three-digit combination lock. On enable the wheels reset to 4, 5, 5 and the virtual mouse
 * is locked; once a base UI keystroke layer exists, D-pad and vertical-axis input turn the
 * selected wheel. Each wheel change reaches SetPassword, which stores the digit and compares all
 * digits with correctArr. A match hides every page, shows the opened box page, adds task 300453
 * and plays the open sound. OnDisable removes the layer and unlocks the mouse.
 */
using Cysharp.Threading.Tasks;
using InControl;
using UnityEngine;

public class PPBoxPassword : PasswordLock
{
    public int[] correctArr = { 1, 3, 8 };
    public int[] curArr;

    private KeystrokeLayer layer;

    private void OnEnable()
    {
        // A fresh array on each enable, so a partly entered code does not survive reopening; its
        // length must not exceed passwordInteractArr or correctArr.
        curArr = new int[] { 4, 5, 5 };
        for (int i = 0; i < passwordInteractArr.Length; i++)
        {
            passwordInteractArr[i].SetPositionY(curArr[i]);
        }
        isFinish = false;
        QA.virtualMouseUI.SetLockState(true);
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            layer.RegisterHandle(InputControlType.DPadY,
            inputControl =>
            {
                // The 0.02 dead zone ignores small stick drift; values between -0.02 and 0.02 move
                // nothing.
                if (((OneAxisInputControl)inputControl).Value > 0.02f)
                {
                    passwordInteractArr[handleSelectGroup.selectedItem.index].MoveUp();
                }
                else if (((OneAxisInputControl)inputControl).Value < -0.02f)
                {
                    passwordInteractArr[handleSelectGroup.selectedItem.index].MoveDown();
                }
            });
            layer.RegisterAxis("Vertical", () =>
            {
                // Skipped when horizontal input is stronger, so diagonal input turns a wheel only
                // when it is mostly vertical.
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
        }, () =>
        {
            return KeystrokeManager.FindBaseUILayer(transform) != null;
        });
    }

    public override void SetPassword(int index, int password)
    {
        curArr[index] = password;
        CheckCorrect();
    }

    private async void CheckCorrect()
    {
        bool isCorrect = true;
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
            isFinish = true;
            await QA.interfaceUIMan.AsyncHideAllPage();
            QA.interfaceUIMan.ShowPage("ChapterThreePPBox");
            QA.taskMan.AddTaskId(300453);
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/Iron box open");
        }
    }

    private void OnDisable()
    {
        QA.keystrokeMan.RemoveLayer(layer);
        QA.virtualMouseUI.SetLockState(false);
    }
}
