/*
 * Slides a suitcase UI element between its starting local position and an open position whose Y
 * comes from OpenDrawerY. Each click toggles it, but only when no tween is running. SetState
 * blocks the exit control and tip interaction for the length of the slide and restores them when
 * it completes. Opening with id 800132 or 800133 adds a task once the slide ends, while closing
 * removes that task at once. Disabling kills running tweens and sends the drawer back to closed.
 */
using DG.Tweening;
using UnityEngine;

public class DragDrawer : ClickableUI
{
    //拖拽旅行箱
    private bool isOpen;

    //执行完拖拽后，旅行箱打开的位置。
    public float OpenDrawerY;

    //旅行箱打开的位置。(X轴与旅行箱UI原坐标X轴不变，Y轴由策划提供)
    private Vector3 OpenDrawerPos;

    //旅行箱的起始位置。
    private Vector3 CloseDrawerPos;

    //旅行箱格子上的书组件
    public GameObject clickBook;

    //执行完拖拽是否播放了动画
    private bool isPlayingTween = false;

    private KeystrokeLayer layer;

    protected override void Start()
    {
        base.Start();

        CloseDrawerPos = GetComponent<RectTransform>().localPosition;
        // X is kept from the start position so the drawer moves only vertically: with a start of
        // (120, -40) and OpenDrawerY 200, it opens to (120, 200).
        OpenDrawerPos = new Vector2(GetComponent<RectTransform>().localPosition.x, OpenDrawerY);
    }

    private void OnEnable()
    {
        // The layer is stored only once FindBaseUILayer returns non-null, because every exit-state
        // call in SetState passes it.
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
        }, () =>
        {
            return KeystrokeManager.FindBaseUILayer(transform)!=null;
        });
    }

    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();

        // Clicks do nothing while the article has no feedback for this object or while a slide is
        // running, so isOpen cannot flip in the middle of a tween.
        if (QA.articleMan.GetCurFeedback(BaseInfo).type == ArticleFeedbackType.NONE)
            return;
        if (isPlayingTween)
            return;

        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/guizikai11", false);
        isOpen = !isOpen;
        SetState(isOpen);
    }

    private void SetState(bool open)
    {
        isPlayingTween = true;
        TipUI.isInteractable = false;

        if (open)
        {
            QA.interfaceUIMan.SetExitState(false, layer);
            DOTween.To(() => GetComponent<RectTransform>().localPosition, x => GetComponent<RectTransform>().localPosition = x, OpenDrawerPos, 1.7f)
                .OnComplete(() =>
                {
                    if (id == 800132)
                    {
                        QA.taskMan.AddTaskId(300608);
                    }
                    else if (id == 800133)
                    {
                        QA.taskMan.AddTaskId(300610);
                    }
                    TipUI.isInteractable = true;
                    isPlayingTween = false;
                    QA.interfaceUIMan.SetExitState(true, layer);
                }).SetUpdate(true).SetTarget(this);
        }
        else
        {
            QA.interfaceUIMan.SetExitState(false, layer);
            DOTween.To(() => GetComponent<RectTransform>().localPosition, x => GetComponent<RectTransform>().localPosition = x, CloseDrawerPos, 1.2f)
            .OnComplete(() =>
            {
                QA.interfaceUIMan.SetExitState(true, layer);
                TipUI.isInteractable = true;
                isPlayingTween = false;
            }).SetUpdate(true).SetTarget(this);

            if (id == 800132)
            {
                QA.taskMan.RemoveTask(300608);
            }
            else if (id == 800133)
            {
                QA.taskMan.RemoveTask(300610);
            }
        }
    }

    private void OnDisable()
    {
        DOTween.Kill(this);
        isOpen = false;
        SetState(false);
    }

    private void OnDestroy()
    {
        DOTween.Kill(this, true);
    }
}
