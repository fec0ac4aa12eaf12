/*
 * Plays a paper-rubbing sound when clicked, then fades this object's Image out over half a second
 * and deactivates the object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class ClickHideObject : BasePointer
{
    public override void OnPointerClick(PointerEventData eventData)
    {
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/The sound of rubbing paper");
        GetComponent<Image>().DOFade(0, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            gameObject.SetActiveFast(false);
        });
    }
}
