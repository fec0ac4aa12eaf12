/*
 * A clickable drawer that toggles between two local positions with a 0.8 s linear tween. Its open
 * state is recorded as a task id, with isUp choosing between the two ids. Open and Close are
 * guarded by isMoving so only one move runs at a time. The drawer's CanvasGroup stops blocking
 * raycasts for the duration of the move.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

public class DrawerInteract : ClickableUI
{
    public GameObject drawer;
    public Transform pos0;
    public Transform pos1;
    public bool isUp;

    protected bool isOpen;

    private bool isMoving;

    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();

        // isOpen only changes once a tween finishes, so the branch follows the last completed
        // state.
        if (isOpen)
        {
            Close();
            QA.taskMan.RemoveTask(isUp ? 300579 : 300580);
        }
        else
        {
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/s5a1");
            Open();
            QA.taskMan.AddTaskId(isUp ? 300579 : 300580);
            QA.msgHub.Publish(new RefreshTipUIMessage());
        }
    }

    /// <summary>
    /// On enable the drawer snaps to pos0 without a tween and counts as closed.
    /// </summary>
    private void OnEnable()
    {
        drawer.transform.localPosition = pos0.localPosition;
        drawer.GetComponent<CanvasGroup>().blocksRaycasts = true;
        isOpen = false;
    }

    protected async void Open()
    {
        if (isOpen || isMoving) return;

        isMoving = true;
        // Raycasts on the drawer's contents are off while it moves and come back when the tween
        // completes.
        drawer.GetComponent<CanvasGroup>().blocksRaycasts = false;

        await drawer.transform.DOLocalMove(pos1.localPosition, 0.8f).SetEase(Ease.Linear);

        drawer.GetComponent<CanvasGroup>().blocksRaycasts = true;

        isOpen = true;
        isMoving = false;
    }

    protected async void Close()
    {
        if (!isOpen || isMoving) return;

        isMoving = true;
        drawer.GetComponent<CanvasGroup>().blocksRaycasts = false;

        await drawer.transform.DOLocalMove(pos0.localPosition, 0.8f).SetEase(Ease.Linear);

        drawer.GetComponent<CanvasGroup>().blocksRaycasts = true;

        isOpen = false;
        isMoving = false;
    }

    /// <summary>
    /// The task id is removed when disabled, and OnEnable resets to closed, so the task never
    /// outlives the open drawer.
    /// </summary>
    private void OnDisable()
    {
        QA.taskMan.RemoveTask(isUp ? 300579 : 300580);
    }
}
