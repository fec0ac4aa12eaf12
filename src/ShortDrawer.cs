/*
 * A locked drawer holding a composition book that slides out with it. It unlocks on
 * OpenLockMessage, which DeskLockPassword publishes when disabled after opening, and the unlock is
 * saved in the "shortDrawer" flag so OnEnable can hide the lock and hint later. Once unlocked,
 * clicks toggle the drawer; before that they fall back to the base click. Opening adds a
 * per-section task id and closing removes it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TinyMessenger;

public class ShortDrawer : ClickableUI
{
    public Image click;

    public Image lockImage;

    public Image shortDrawerImage;
    public Image compositionBookImage;

    public Transform target;
    public Transform bookTarget;

    private bool isOpen;
    private Vector3 orignalPos;
    private Vector3 bookOrignalPos;
    private TinyMessageSubscriptionToken token;
    private CommonMidMsgInfo<bool> shorDrawerMidMsgInfo;

    private bool isPlayingTween;

    private void OnEnable()
    {
        shorDrawerMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("shortDrawer");
        if (shorDrawerMidMsgInfo.key)
        {
            click.gameObject.SetActiveFast(false);
            lockImage.gameObject.SetActiveFast(false);
        }
    }

    protected override void Start()
    {
        base.Start();
        orignalPos = transform.localPosition;
        bookOrignalPos = compositionBookImage.transform.localPosition;

        token = QA.msgHub.Subscribe<OpenLockMessage>((m) =>
        {
            // After a 0.38 s wait the flag is saved and task 300186 added right away, while the
            // lock fades over 0.8 s after another 0.5 s delay, and only then are the lock and hint
            // hidden.
            Util.DelayExecuteWithSecond(0.38f, () =>
            {
                DOTween.ToAlpha(() => lockImage.color, x => lockImage.color = x, 0f, 0.8f).SetDelay(0.5f).OnComplete(() =>
                {
                    click.gameObject.SetActiveFast(false);
                    lockImage.gameObject.SetActiveFast(false);
                });
                shorDrawerMidMsgInfo.key = true;
                QA.taskMan.AddTaskId(300186);
            });
        });
    }

    public override void PointerClickDetailOperation()
    {
        if (shorDrawerMidMsgInfo.key)
        {
            if (isPlayingTween)
            {
                return;
            }

            TipUI.isInteractable = false;
            SetState(!isOpen);
        }
        else
        {
            base.PointerClickDetailOperation();
        }
    }

    void SetState(bool open)
    {
        // Set here rather than by the caller, so every call, including the close from OnDisable,
        // marks a tween as running.
        isPlayingTween = true;
        isOpen = open;
        if (open)
        {
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/pullDrawer", false);

            DOTween.To(()
                => shortDrawerImage.transform.localPosition,
                    x => shortDrawerImage.transform.localPosition = x,
                        target.localPosition, 0.6f).SetEase(Ease.Linear).SetTarget(this);

            // The book tween is 0.01 s shorter than the drawer's (0.02 s when closing), and only
            // its OnComplete clears isPlayingTween and restores TipUI interactivity, so input
            // returns just before the drawer itself stops.
            DOTween.To(()
                => compositionBookImage.transform.localPosition,
                    x => compositionBookImage.transform.localPosition = x,
                        bookTarget.localPosition, 0.59f).SetEase(Ease.Linear).OnComplete(() =>
            {
                QA.taskMan.AddTaskId(GetOpenDrawerTaskId());
                isPlayingTween = false;
                TipUI.isInteractable = true;
            }).SetTarget(this);
        }
        else
        {
            QA.taskMan.RemoveTask(GetOpenDrawerTaskId());
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/pullDrawer", false);

            DOTween.To(()
                => shortDrawerImage.transform.localPosition,
                    x => shortDrawerImage.transform.localPosition = x,
                        orignalPos, 0.6f).SetEase(Ease.Linear).SetTarget(this);

            DOTween.To(()
                => compositionBookImage.transform.localPosition,
                    x => compositionBookImage.transform.localPosition = x,
                        bookOrignalPos, 0.58f).SetEase(Ease.Linear).OnComplete(() =>
            {
                isPlayingTween = false;
                TipUI.isInteractable = true;
            }).SetTarget(this);
        }
    }

    private int GetOpenDrawerTaskId()
    {
        // Returns 0 outside chapter 100002 or for a section without a case.
        if (GameController.manager.envInfo.curChapter != 100002)
        {
            return 0;
        }

        switch (GameController.manager.envInfo.curSection)
        {
            case 200002:
                return 300597;
            case 200004:
                return 300598;
            case 200005:
                return 300599;
            case 200006:
                return 300600;

            default:
                return 0;

        }
    }

    private void OnDisable()
    {
        if (isOpen)
        {
            // The running tweens are dropped uncompleted and a close starts at once, removing the
            // open task.
            DOTween.Kill(this);
            SetState(false);
        }
    }

    private void OnDestroy()
    {
        QA.msgHub.Unsubscribe(token);
        // Completing on kill lets the tweens' OnComplete callbacks run.
        DOTween.Kill(this, true);
    }
}
