/*
 * Token the player drags onto a card to flip it. Its console tip shows only in console mode,
 * checked every frame, and Show and Hide change CanvasGroup alpha so the object stays active while
 * hidden.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace UI.CompositionBook
{
    public class CompositionChangeItem : BasePointer
    {
        public Image showImage;
        public GameObject consoleTip;

        private void Update()
        {
            consoleTip.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console);
        }

        public void Show()
        {
            GetComponent<CanvasGroup>().alpha = 1;
        }

        public void Hide()
        {
            GetComponent<CanvasGroup>().alpha = 0;
        }
    }

}
