/*
 * Lets a card slot in a composition book react to the pointer, keep its drag component in step
 * with whether it holds data, and flip its card over with an animation. Pointer enter and exit
 * publish or clear the item in QA.dragMan.curCompositionItem. Start and Update switch the
 * OnDragItem on only while HasInfo is true. RevertCard reads the image and data that subclasses
 * supply through GetRevertImage and GetCurrentInfo, so the base class alone never flips.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace UI.CompositionBook
{
    public class CompositionBaseItem : BasePointer
    {
        public bool isSelectItem = false;

        public int index;

        public bool isReverting = false;

        /// <summary>
        /// Fetched in Start, so Update can only toggle it after Start has run; it stays null if the
        /// object has no OnDragItem.
        /// </summary>
        protected OnDragItem onDragItem;

        protected CompositionBook compositionBook;

        public virtual bool HasInfo()
        {
            return true;
        }

        public void SetContent(CompositionBook book)
        {
            this.compositionBook = book;
        }

        protected virtual void Start()
        {
            onDragItem = GetComponent<OnDragItem>();
            if (onDragItem != null)
            {
                onDragItem.enabled = HasInfo();
            }
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            // Exit only clears the shared slot, so after the pointer leaves no item is current,
            // even if another item was entered first.
            QA.dragMan.curCompositionItem = this;
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            QA.dragMan.curCompositionItem = null;
        }

        public virtual void SaveInfo(CompositionInfo info)
        {

        }

        protected virtual Image GetRevertImage()
        {
            return null;
        }

        public virtual CompositionInfo GetCurrentInfo()
        {
            return null;
        }

        /// <summary>
        /// Squashes the image's X scale to 0 over 0.3 s, swaps the face at that midpoint, then
        /// grows it back over 0.3 s, so the callback fires about 0.6 s after the call. Flipping to
        /// the non-fairy-tale side reads spriteNameList[1], so the info needs two sprite names.
        /// </summary>
        public void RevertCard(Util.NoneParamFunction callback = null)
        {
            Image image = GetRevertImage();
            CompositionInfo info = GetCurrentInfo();
            if (image == null || info == null)
            {
                return;
            }
            DOTween.To(() => image.transform.localScale, x => image.transform.localScale = x, new Vector3(0, 1f, 1f), 0.3f)
                .OnComplete(() =>
                {
                    info.isFairyTale = !info.isFairyTale;
                    string path = "Sprite/Icon/" + info.spriteNameList[info.isFairyTale ? 0 : 1];
                    image.sprite = QA.resourceMan.GetResource<Sprite>(path);
                    DOTween.To(() => image.transform.localScale, x => image.transform.localScale = x, Vector3.one, 0.3f)
                        .OnComplete(() =>
                        {
                            if (callback != null)
                            {
                                callback();
                            }
                        });
                });
        }

        protected virtual void Update()
        {
            // The drag component is not toggled while a drag is in progress, so an item does not
            // lose its OnDragItem mid-drag.
            if (!QA.dragMan.isDragging)
            {
                if (onDragItem != null)
                {
                    onDragItem.enabled = HasInfo();
                }
            }
        }
    }
}
