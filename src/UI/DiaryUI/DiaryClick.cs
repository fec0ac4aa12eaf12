/*
 * Forwards a pointer click to the shared DiaryAutoFlip after the base pointer handling runs. It
 * turns the left page when isLeft is set and the right page otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace UI.DiaryUI
{
    public class DiaryClick : BasePointer
    {
        public DiaryAutoFlip diaryAutoFlip;
        public bool isLeft;

        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            if (isLeft)
            {
                diaryAutoFlip.FlipLeftPage();
            }
            else
            {
                diaryAutoFlip.FlipRightPage();
            }
        }
    }
}
