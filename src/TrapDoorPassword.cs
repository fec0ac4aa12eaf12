/*
 * Implements a three-wheel combination lock. OnEnable resets the wheels to 5, 4, 5 and registers
 * D-pad and vertical-axis handlers that move the selected wheel. Each wheel change comes back
 * through SetPassword, and CheckCorrect compares all digits with correctArr. On the first full
 * match, it opens the trapdoor page's lock, changes scene objects and records task 300416.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class TrapDoorPassword : PasswordLock
{
    public TrapDoor box;
    public int[] correctArr = new int[3] { 1,2,3 };
    public int[] curArr;

    private void OnEnable()
    {
        curArr = new int[3] { 5,4,5 };
        // passwordInteractArr must hold no more than three wheels, since each index reads curArr.
        for (int i = 0; i < passwordInteractArr.Length; i++)
        {
            passwordInteractArr[i].SetPositionY(curArr[i]);
        }
        isFinish = false;
        QA.virtualMouseUI.SetLockState(true);

        KeystrokeLayer layer = KeystrokeManager.FindBaseUILayer(transform);
        // Registration is skipped when the layer already has a handler, so re-enabling the page
        // does not stack duplicate handlers.
        if (!layer.handleDownDict.ContainsKey(InputControlType.DPadY))
        {
            layer.RegisterHandle(InputControlType.DPadY, null, (InputControl input) =>
            {
                // Values between -0.02 and 0.02 move nothing.
                if (input.Value > 0.02f)
                {
                    passwordInteractArr[handleSelectGroup.selectedItem.index].MoveUp();
                }
                else if(input.Value < -0.02f)
                {
                    passwordInteractArr[handleSelectGroup.selectedItem.index].MoveDown();
                }
            });
        }

        if (!layer.axisDict.ContainsKey("Vertical"))
        {
            layer.RegisterAxis("Vertical", () =>
            {
                // Ignores mainly horizontal input: with Horizontal at 0.8 and Vertical at 0.5, the
                // wheel stays put.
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
    }

    public override void SetPassword(int index, int password)
    {
        curArr[index] = password;
        CheckCorrect();
    }

    private void CheckCorrect()
    {
        bool isCorrect = true;
        for (int i = 0; i < curArr.Length; i++)
        {
            if(curArr[i] != correctArr[i])
            {
                isCorrect = false;
                break;
            }
        }
        // isFinish makes the success steps run only once, and later matching changes do nothing
        // until OnEnable resets it.
        if (isCorrect && !isFinish)
        {
            isFinish = true;
            box.HideLock();
            // GameObject.Find returns only active objects, so these scene objects must be active
            // here.
            GameObject.Find("BeforeLightONRoadblock").SetActiveFast(false);
            GameObject.Find("ActivityDoor_CC").transform.localRotation = GameObject.Find("OpenDoorPos").transform.localRotation;
            GameObject.Find("ActivityDoor_CC").transform.localPosition = GameObject.Find("OpenDoorPos").transform.localPosition;
            GameObject.Find("CakeLight").transform.GetChild(0).gameObject.SetActiveFast(true);
            GameController.manager.envInfo.RegisterModelState("CakeLight", true);
            QA.taskMan.AddTaskId(300416);
            QA.dialogUI.ShowDialog(500861);
        }
    }

    private void OnDisable()
    {
        QA.virtualMouseUI.SetLockState(false);
    }
}
