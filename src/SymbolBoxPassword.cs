/*
 * Drives a four-wheel symbol lock on a box. Until task 300383 is recorded, enabling resets the
 * wheels to a fixed start and locks the virtual mouse; once it is recorded, only the open box
 * shows. Each wheel change arrives through SetPassword, which stores the digit and compares the
 * whole array with correctArr. A match fades the closed box into the open one and records the
 * task, which Update then uses to show the tip.
 */
using DG.Tweening;
using UnityEngine;

public class SymbolBoxPassword : PasswordLock
{
    /// <summary>
    /// 转轮输入控件
    /// </summary>
    private const InControl.InputControlType wheelControlType = (InControl.InputControlType)306;
    /// <summary>
    /// 关上的保险箱
    /// </summary>
    public GameObject boxClose;
    /// <summary>
    /// 打开的保险箱
    /// </summary>
    public GameObject boxOpen;
    /// <summary>
    /// 提示UI
    /// </summary>
    public TipUI tipUI;
    /// <summary>
    /// 正确位置数组
    /// </summary>
    public int[] correctArr = new int[] { 5, 2, 6, 4 };
    /// <summary>
    /// 当前转轮位置
    /// </summary>
    public int[] curArr;
    private void OnEnable()
    {
        if (!QA.taskMan.HasTaskId(300383))
        {
            boxClose.SetActiveFast(true);
            boxClose.GetComponent<CanvasGroup>().alpha = 1;
            boxOpen.SetActiveFast(false);
            boxOpen.GetComponent<CanvasGroup>().alpha = 0;
            curArr = new int[] { 8, 3, 6, 1 };
            // Positions each wheel from curArr, so curArr must hold at least one entry per wheel.
            for (int i = 0; i < passwordInteractArr.Length; i++)
            {
                passwordInteractArr[i].SetPositionY(curArr[i]);
            }
            QA.virtualMouseUI.SetLockState(true);
        }
        else
        {
            boxClose.SetActiveFast(false);
            boxClose.GetComponent<CanvasGroup>().alpha = 0;
            boxOpen.SetActiveFast(true);
            boxOpen.GetComponent<CanvasGroup>().alpha = 1;
        }
        KeystrokeLayer layer = KeystrokeManager.FindBaseUILayer(transform);
        // Handlers are added only if the layer lacks them, so re-enabling does not register
        // duplicates.
        if (!layer.handleDownDict.ContainsKey(wheelControlType))
        {
            layer.RegisterHandle(wheelControlType, null, (inputControl) =>
            {
                // Values between -0.02 and 0.02 are a dead zone and move nothing.
                if (inputControl.Value > 0.02f)//前
                {
                    passwordInteractArr[handleSelectGroup.selectedItem.index].MoveUp();
                }
                else if (inputControl.Value < -0.02f)
                {
                    passwordInteractArr[handleSelectGroup.selectedItem.index].MoveDown();
                }
            });
        }
        if (!layer.axisDict.ContainsKey("Vertical"))
        {
            layer.RegisterAxis("Vertical", () =>
            {
                // Vertical input is ignored when horizontal input is stronger, so diagonal pushes
                // do not turn the wheel.
                if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) > Mathf.Abs(Input.GetAxisRaw("Vertical")))
                {
                    return;
                }
                passwordInteractArr[handleSelectGroup.selectedItem.index].MoveUp();
            }, 
            () =>
            {
                if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) > Mathf.Abs(Input.GetAxisRaw("Vertical")))
                {
                    return;
                }
                passwordInteractArr[handleSelectGroup.selectedItem.index].MoveDown();
            });
        }
    }
    /// <summary>
    /// 设置密码
    /// </summary>
    /// <param name="index"></param>
    /// <param name="password"></param>
    public override void SetPassword(int index, int password)
    {
        curArr[index] = password;
        CheckCorrect();
    }
    /// <summary>
    /// 检测正确
    /// </summary>
    private void CheckCorrect()
    {
        bool correct = true;
        // Stops at the first mismatch; with correctArr {5,2,6,4}, a state of {5,2,6,1} fails at
        // index 3.
        for (int i = 0; i < curArr.Length; i++)
        {
            if (curArr[i] != correctArr[i])
            {
                correct = false;
                break;
            }
        }
        if (correct)
        {
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Box Open");
            // The task is recorded only when the 1 s fade-out completes, so the tip appears after
            // the box has faded.
            boxClose.GetComponent<CanvasGroup>().DOFade(0, 1).OnComplete(() =>
            {
                boxClose.SetActiveFast(false);
                QA.taskMan.AddTaskId(300383);
            });
            boxOpen.SetActiveFast(true);
            boxOpen.GetComponent<CanvasGroup>().DOFade(1, 1);
        }
    }
    private void Update()
    {
        tipUI.gameObject.SetActiveFast(QA.taskMan.HasTaskId(300383));
    }
    private void OnDisable()
    {
        // Releases the virtual mouse lock taken in OnEnable.
        QA.virtualMouseUI.SetLockState(false);
    }
}
