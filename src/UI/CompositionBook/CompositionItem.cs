/*
 * One answer slot holding at most one card. SaveInfo stores a card and shows the picture for its
 * current side, PopTopInfo takes the card out and hides the picture, and Reset empties the slot
 * without returning the card anywhere; the outline shrinks while the book reports a drag in
 * progress.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace UI.CompositionBook
{
    public class CompositionItem : CompositionBaseItem
    {
        public CompositionInfo compositionInfo;
        public Image showImage;
        public Image outlineImage;

        public override bool HasInfo()
        {
            return compositionInfo != null;
        }

        protected override void Start()
        {
            base.Start();
            Reset();
        }

        public override void SaveInfo(CompositionInfo info)
        {
            base.SaveInfo(info);
            compositionInfo = info;

            int spriteIndex = compositionInfo.isFairyTale ? 0 : 1;

            string spriteName = compositionInfo.spriteNameList[spriteIndex];
            string spritePath = "Sprite/Icon/" + spriteName;
            showImage.sprite = QA.resourceMan.GetResource<Sprite>(spritePath);
            showImage.gameObject.SetActiveFast(true);
        }

        public CompositionInfo PopTopInfo()
        {
            if(compositionInfo == null)
            {
                return null;
            }

            // Returns the card and leaves the slot empty, so a second call returns null.
            CompositionInfo curData = compositionInfo;
            showImage.gameObject.SetActiveFast(false);
            compositionInfo = null;
            return curData;
        }

        public void Reset()
        {
            showImage.gameObject.SetActiveFast(false);
            compositionInfo = null;
        }

        protected override Image GetRevertImage()
        {
            return showImage;
        }

        public override CompositionInfo GetCurrentInfo()
        {
            return compositionInfo;
        }

        protected override void Update()
        {
            base.Update();

            if(compositionBook != null)
            {
                // Uses 0.79 while any drag is active and 0.98 otherwise.
                outlineImage.transform.localScale = compositionBook.dragCompositionItem != null ? new Vector2(0.79f, 0.79f) : new Vector2(0.98f, 0.98f);
            }
        }
    }

}
