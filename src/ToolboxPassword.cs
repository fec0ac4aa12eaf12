/*
 * Runs a three-wheel combination lock on a toolbox. If task 300375 is already recorded, enabling
 * sets the wheels to the correct digits and shows the open box; otherwise it resets them to a
 * fixed start and locks the virtual mouse. SetPassword stores each wheel's digit and checks the
 * full array only while the task is absent. A match sets isFinish, cross-fades the boxes, shows a
 * dialog tip and records the task, which Update uses to show the tip UI.
 */
using DG.Tweening;
using UnityEngine;

public class ToolboxPassword : PasswordLock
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
    public int[] correctArr = new int[] { 5, 1, 8 };
    /// <summary>
    /// 当前转轮位置
    /// </summary>
    public int[] curArr;
    private void OnEnable()
    {
        if (QA.taskMan.HasTaskId(300375))
        {
            isFinish = true;
            // The solved state places the wheels from correctArr.
            for (int i = 0; i < passwordInteractArr.Length; i++)
            {
                passwordInteractArr[i].SetPositionY(correctArr[i]);
            }
            boxClose.SetActiveFast(false);
            boxClose.GetComponent<CanvasGroup>().alpha = 0;
            boxOpen.SetActiveFast(true);
            boxOpen.GetComponent<CanvasGroup>().alpha = 1;
        }
        else
        {
            boxClose.SetActiveFast(true);
            boxClose.GetComponent<CanvasGroup>().alpha = 1;
            boxOpen.SetActiveFast(false);
            boxOpen.GetComponent<CanvasGroup>().alpha = 0;
            // Start digits {9,3,5}: none matches the answer {5,1,8} in the same place.
            curArr = new int[] { 9, 3, 5 };
            for (int i = 0; i < passwordInteractArr.Length; i++)
            {
                passwordInteractArr[i].SetPositionY(curArr[i]);
            }
            isFinish = false;
            QA.virtualMouseUI.SetLockState(true);
        }
        KeystrokeLayer layer = KeystrokeManager.FindBaseUILayer(transform);
        // Handlers are added only once per layer, so repeated enables reuse the first
        // registration.
        if (!layer.handleDownDict.ContainsKey(wheelControlType))
        {
            layer.RegisterHandle(wheelControlType, null, (inputControl) =>
            {
                // Wheel values within ±0.02 fall in a dead zone and are ignored.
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
                // A push that is more horizontal than vertical leaves the wheel alone.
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
    private void Update()
    {
        tipUI.gameObject.SetActiveFast(QA.taskMan.HasTaskId(300375));
    }
    /// <summary>
    /// 设置密码
    /// </summary>
    /// <param name="index"></param>
    /// <param name="password"></param>
    public override void SetPassword(int index, int password)
    {
        curArr[index] = password;
        // After the task is recorded, wheel changes are stored but no longer checked, so the
        // success effects cannot repeat.
        if (!QA.taskMan.HasTaskId(300375))
        {
            CheckCorrect();
        }
    }
    /// <summary>
    /// 检测正确
    /// </summary>
    private void CheckCorrect()
    {
        bool correct = true;
        // Example: curArr {5,1,7} stops at index 2 and stays unsolved, while {5,1,8} passes every
        // index.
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
            isFinish = true;
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/gjxlid");
            boxClose.GetComponent<CanvasGroup>().DOFade(0, 1).OnComplete(() =>
            {
                boxClose.SetActiveFast(false);
            });
            boxOpen.SetActiveFast(true);
            boxOpen.GetComponent<CanvasGroup>().DOFade(1, 1);
            QA.dialogUI.ShowTip("100003_dialog_184");
            // Unlike the box hiding in the fade callback, the task is recorded at once, so Update
            // shows the tip on the next frame.
            QA.taskMan.AddTaskId(300375);
        }
    }
}
