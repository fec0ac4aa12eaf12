/*
 * Slides two images in and out as a pair. Show moves both to anchored (0, 0) in 0.5 s and
 * ShowBottom moves only the bottom one. Hide pushes the top image to (0, 100) and the bottom one
 * to (0, -100), then deactivates the object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StoryUI : MonoBehaviour
{
    public Image topImage;
    public Image bottomImage;

    /// <summary>
    /// Becomes true only when a slide-in completes, so a Show called during the slide-in starts new
    /// tweens.
    /// </summary>
    private bool isShowing;

    public void Show()
    {
        if (!isShowing)
        {
            gameObject.SetActiveFast(true);

            DOTween.To(() => topImage.rectTransform.anchoredPosition, x => topImage.rectTransform.anchoredPosition = x, Vector2.zero, 0.5f);
            DOTween.To(() => bottomImage.rectTransform.anchoredPosition, x => bottomImage.rectTransform.anchoredPosition = x, Vector2.zero, 0.5f).OnComplete(() => { isShowing = true; });
        }
    }

    /// <summary>
    /// Has no guard, so it runs even when the images are already hidden.
    /// </summary>
    public void Hide()
    {
        DOTween.To(() => topImage.rectTransform.anchoredPosition, x => topImage.rectTransform.anchoredPosition = x, new Vector2(0, 100), 0.5f);
        DOTween.To(() => bottomImage.rectTransform.anchoredPosition, x => bottomImage.rectTransform.anchoredPosition = x, new Vector2(0, -100), 0.5f).OnComplete(() =>
        {
            isShowing = false;
            gameObject.SetActiveFast(false);
        });

        // Published immediately, not when the slide-out ends.
        QA.msgHub.Publish(new HideStoryUIMessage());
    }

    public void ShowBottom()
    {
        if (!isShowing)
        {
            gameObject.SetActiveFast(true);
            DOTween.To(() => bottomImage.rectTransform.anchoredPosition, x => bottomImage.rectTransform.anchoredPosition = x, Vector2.zero, 0.5f).OnComplete(() => { isShowing = true; });
        }
    }
}
