/*
 * Runs a four-entry directional lock. Each entry comes either from a drag on the center knob,
 * reported through the callback set in Start and read with GetData, or from Select, which animates
 * the knob to a button and records that button's index. Each entry slides one indicator right and
 * advances curIndex. After the fourth, the knob returns to center and the entry is compared with
 * correctArr: a match opens the lock and adds task 300384, and a mismatch slides the indicators
 * back one by one and resets. When the task already exists on enable, the lock shows open.
 */
using System;
using UnityEngine; using Cysharp.Threading.Tasks; using UnityEngine.UI; using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine.Events;
using InControl;
using TinyMessenger;
using UnityEngine.EventSystems;

public class PasswordLocker : MonoBehaviour
{
    public GameObject lockerOpen;

    public GameObject lockerClose;

    public GameObject handleSelectGroupObj;

    public PasswordLockerCenter passwordLockerCenter;

    public TipUI tipUI;

    public float buttonLeftX;

    public float buttonRightX;

    public Transform[] buttonTransArr;

    public BtnScale[] btnScale;

    /// <summary>
    /// Compared in order, slot by slot, against curArr. Entries use GetData's 0–7 direction codes
    /// or the Select index.
    /// </summary>
    private readonly int[] correctArr = new int[4] { 5, 2, 7, 3 };

    /// <summary>
    /// -1 marks a slot not yet filled. ResetPasswordLocker restores this state.
    /// </summary>
    private int[] curArr = new int[4] { -1, -1, -1, -1 };

    private int curIndex;

    private void OnEnable()
    {
        if (QA.taskMan.HasTaskId(300384))
        {
            lockerOpen.SetActiveFast(true);
            lockerClose.SetActiveFast(false);
        }
        else
        {
            lockerOpen.SetActiveFast(false);
            lockerClose.SetActiveFast(true);
            ResetPasswordLocker();
        }
    }

    private void OnDisable()
    {
        if (QA.taskMan.HasTaskId(300536))
        {
            QA.eventTriggerCtrl.HandleEventWithId("G11");
        }
    }

    private void Update()
    {
        // The tip appears only once the lock has been opened. The handle selection group shows
        // only in console operating mode.
        tipUI.gameObject.SetActiveFast(QA.taskMan.HasTaskId(300384));
        handleSelectGroupObj.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console);
    }

    private void Start()
    {
        passwordLockerCenter.Init(delegate
        {
            // Guards against writing past the last slot. One drag gives one entry, because
            // InputPassword calls MoveToCenter, which clears the knob's dragging flag.
            if (curIndex >= curArr.Length)
            {
                return;
            }
            SetDataByDirection();
            InputPassword();
        });
    }

    private void ResetPasswordLocker()
    {
        curIndex = 0;
        for (int i = 0; i < curArr.Length; i++)
        {
            curArr[i] = -1;
        }
        Transform[] array = buttonTransArr;
        foreach (Transform transform in array)
        {
            // Only x changes, so each indicator returns to the left while keeping its own height
            // and depth.
            transform.localPosition = new Vector3(buttonLeftX, transform.localPosition.y, transform.localPosition.z);
        }
    }

    private void SetDataByDirection()
    {
        curArr[curIndex] = passwordLockerCenter.GetData();
    }

    private void InputPassword()
    {
        // The indicator for the slot just filled slides right before curIndex moves on to the next
        // slot.
        buttonTransArr[curIndex].DOLocalMoveX(buttonRightX, 0.2f).SetEase(Ease.Linear);
        curIndex++;
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/remote sensing");
        // The full code is checked only after the knob's 1 s return to center, so the result
        // follows the animation.
        passwordLockerCenter.MoveToCenter(delegate
        {
            if (curIndex >= curArr.Length)
            {
                bool flag = true;
                for (int i = 0; i < curArr.Length; i++)
                {
                    if (curArr[i] != correctArr[i])
                    {
                        flag = false;
                        break;
                    }
                }
                if (flag)
                {
                    QA.dialogUI.ShowTip("100003_dialog_117");
                    lockerOpen.SetActiveFast(true);
                    SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/The sound of unlocking", false, 1f, 0f, delegate
                    {
                        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Iron door open2");
                        lockerClose.GetComponent<CanvasGroup>().DOFade(0f, 0.5f).OnComplete(delegate
                        {
                            lockerClose.SetActiveFast(false);
                            QA.taskMan.AddTaskId(300384);
                        });
                    });
                }
                else
                {
                    ResetButtons();
                }
            }
        });
    }

    private void ResetButtons()
    {
        // Input stays off for the whole staggered reset. ResetSelf turns it back on after the last
        // indicator arrives.
        passwordLockerCenter.canClick = false;
        float num = 0f;
        Transform[] array = buttonTransArr;
        foreach (Transform trans in array)
        {
            // Starts are staggered by 0.4 s. With four indicators, they begin at 0, 0.4, 0.8 and
            // 1.2 s, and the last one finishes at 1.4 s.
            Util.DelayExecuteWithSecond(num, delegate
            {
                SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/remote sensing");
                Tweener tweener = trans.DOLocalMoveX(buttonLeftX, 0.2f).SetEase(Ease.Linear);
                // The completion handler goes only on the last indicator's tween, so the state
                // resets once, after every indicator has moved.
                if (trans == buttonTransArr[buttonTransArr.Length - 1])
                {
                    tweener.OnComplete(delegate
                    {
                        ResetPasswordLocker();
                        passwordLockerCenter.ResetSelf();
                    });
                }
            });
            num += 0.4f;
        }
    }

    public void Select(int index)
    {
        // The knob flies to the first child of that button's posBtn and back before the index is
        // recorded. PasswordLockerCenter.Select ignores the call while a tween is running or
        // clicks are off.
        passwordLockerCenter.Select(btnScale[index].posBtn.transform.GetChild(0).transform.position, delegate
        {
            if (curIndex >= curArr.Length)
            {
                return;
            }
            curArr[curIndex] = index;
            InputPassword();
        });
    }
}
