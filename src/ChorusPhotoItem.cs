/*
 * A clickable photo slot in the ordering puzzle. The first press selects it and shows its arrow, a
 * second press on the same slot deselects it, and a press on another slot swaps the two. A swap
 * fades both images out and publishes ChorusPhotoItemMessage so ChorusPhoto exchanges their
 * indices. It then fades both back in and calls the stored callback. In Console mode, hovering
 * toggles the background highlight.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChorusPhotoItem : BasePointer
{
    #region Field

    public Image roleIamge, arrowImage, backgroundImage;
    public int index = -1;
    public bool isRightSort;

    private Util.NoneParamFunction callback;
    /// <summary>
    /// Static, so a swap on any item blocks presses on all items until it finishes.
    /// </summary>
    private static bool isPlayingTween;
    #endregion

    #region Callback

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (isPlayingTween || isRightSort)
        {
            return;
        }
        if (ChorusPhoto.selectedItem == null)
        {
            ChorusPhoto.selectedItem = this;
            arrowImage.gameObject.SetActiveFast(true);
        }
        else if (ChorusPhoto.selectedItem == this)
        {
            ChorusPhoto.selectedItem = null;
            arrowImage.gameObject.SetActiveFast(false);
        }
        else
        {
            isPlayingTween = true;
            ChorusPhoto.selectedItem.GetComponent<Image>().DOFade(0, 0.68f).SetEase(Ease.Linear);
            // selectedItem is cleared only in the final callback, because the swap handler and the
            // fade-in still read it.
            GetComponent<Image>().DOFade(0, 0.68f).SetEase(Ease.Linear).OnComplete(() =>
            {
                QA.msgHub.Publish<ChorusPhotoItemMessage>(new ChorusPhotoItemMessage(this));
                Util.DelayExecuteWithSecond(0.05f, () =>
                {
                    ChorusPhoto.selectedItem.GetComponent<Image>().DOFade(1, 0.68f).SetEase(Ease.Linear);
                    GetComponent<Image>().DOFade(1, 0.68f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        callback?.Invoke();
                        isPlayingTween = false;
                        ChorusPhoto.selectedItem = null;
                    });
                });
            });


            // Runs right away, before any fade finishes.
            ChorusPhoto.selectedItem.arrowImage.gameObject.SetActiveFast(false);
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            backgroundImage.color = Util.GetColorFromString("#FFFFFF", 1);
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);

        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            // Passes 0 where OnPointerEnter passes 1, undoing the hover highlight.
            backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0);
        }
    }

    private void Update()
    {
        // Once the puzzle is solved, the background is forced back each frame, overriding any
        // hover highlight.
        if (QA.taskMan.HasTaskId(300563))
        {
            backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0);
        }
    }
    #endregion

    #region Function

    public void SetContent(Util.NoneParamFunction callback = null)
    {
        this.callback = callback;
    }

    #endregion
}
