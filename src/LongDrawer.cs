/*
 * A drawer that slides between its starting position and longDrawerTarget on click. In section
 * 200004 it stays locked, playing a locked sound, until task 300240 exists, which ToolUpOperation
 * adds; in sections 200005 and 200006 it opens freely. Opening adds a per-section task id when the
 * tween completes and closing removes it at once, while isPlayingTween and TipUI.isInteractable
 * block input for the 0.6 s of travel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LongDrawer : ClickableUI
{
    public Transform longDrawerTarget;

    private Vector3 originalPos;

    private bool isOpen;

    private bool isPlayingTween;
    protected override void Start()
    {
        base.Start();
        // Captured in Start, so closing returns to the position the drawer had at startup.
        this.originalPos = transform.localPosition;
    }

    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo); 
        QA.taskMan.AddTaskId(300240);
        QA.dialogUI.ShowDialog(500188);
    }

    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();
        if (GameController.manager.envInfo.curSection == 200004)
        {
            if (QA.taskMan.HasTaskId(300240))
            {
                PlayDrawerOperation();
            } 
            else
            {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/drawersLocked", false);
            }
        }
        else if (GameController.manager.envInfo.curSection == 200005 || GameController.manager.envInfo.curSection == 200006)
        {
            PlayDrawerOperation();
        }
    }

    private void PlayDrawerOperation()
    {
        if (isPlayingTween)
        {
            return;
        }

        isPlayingTween = true;
        TipUI.isInteractable = false;
        SetState(!isOpen);
    }


    void SetState(bool open)
    {


        isOpen = open;
        if (open)
        {
          
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/pullDrawer", false);

            DOTween.To(()
                => transform.localPosition,
                    x => transform.localPosition = x,
                        longDrawerTarget.localPosition, 0.6f).SetEase(Ease.Linear).OnComplete(() =>
            {
                QA.taskMan.AddTaskId(GetOpenDrawerTaskId());
                isPlayingTween = false; 
                TipUI.isInteractable = true;
            }).SetTarget(this);
        }
        else
        {
            // Removed as the close begins, whereas the open task is added only after the opening
            // tween finishes.
            QA.taskMan.RemoveTask(GetOpenDrawerTaskId());
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/pullDrawer", false);
          
            DOTween.To(()
                => transform.localPosition,
                    x => transform.localPosition = x,
                        originalPos, 0.6f).SetEase(Ease.Linear).OnComplete(() =>
            {
                isPlayingTween = false;
                TipUI.isInteractable = true;
            }).SetTarget(this);
        }
    }

    private int GetOpenDrawerTaskId()
    {
        // Outside chapter 100002, or in a section without a case, the id is 0.
        if (GameController.manager.envInfo.curChapter != 100002)
        {
            return 0;
        }

        switch(GameController.manager.envInfo.curSection)
        {
            case 200004:
                return 300601;
            case 200005:
                return 300602;
            case 200006:
                return 300603;

            default:
                return 0;
                
        }
    }

    private void OnDisable()
    {
        // An open drawer drops its running tween without completing it and starts closing, which
        // also removes its open task.
        if (isOpen)
        {
            DOTween.Kill(this);
            SetState(false);
        }
    }

    private void OnDestroy()
    {
        // Passing true completes the tweens before killing them, so their OnComplete callbacks
        // still run.
        DOTween.Kill(this, true);
    }
}
