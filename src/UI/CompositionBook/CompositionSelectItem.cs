/*
 * The card stack: compositionInfoList is a last-in-first-out pile whose count also selects the
 * image slot, so card i is drawn in compositionImageList[i]. SaveInfo pushes, PopTopInfo pops, and
 * ResetCard loads a shuffled set, with sides randomly mixed in the second round. Each frame,
 * Update moves the handle marker and highlights one outline at the top card, or one past it while
 * the book has a drag in progress.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace UI.CompositionBook
{
    public class CompositionSelectItem : CompositionBaseItem
    {
        public List<Image> compositionImageList;
        public List<Image> outlineImageList;
        public ChangeBackground changeBackground;
        public GameObject handleSelectPosObj;

        public List<CompositionInfo> compositionInfoList = new List<CompositionInfo>();

        public override bool HasInfo()
        {
            return compositionInfoList.Count > 0;
        }

        protected override void Start()
        {
            base.Start();
            ResetCard(CompositionInfo.GetFirstData(), false);
        }

        public override void SaveInfo(CompositionInfo info)
        {
            base.SaveInfo(info);

            int spriteIndex = info.isFairyTale ? 0 : 1;

            string spriteName = info.spriteNameList[spriteIndex];
            string spritePath = "Sprite/Icon/" + spriteName;
            // The picture goes into the image after the current top; for example, with two cards
            // it fills image 2 and the card becomes the third entry.
            int storeCount = compositionInfoList.Count;
            Image showImage = compositionImageList[storeCount];

            showImage.sprite = QA.resourceMan.GetResource<Sprite>(spritePath);
            showImage.gameObject.SetActiveFast(true);

            // A card already in the list is not added twice.
            if(!compositionInfoList.Contains(info))
            {
                compositionInfoList.Add(info);
            }
        }

        public CompositionInfo PopTopInfo()
        {
            if(compositionInfoList.Count <= 0)
            {
                return null;
            }

            // Pops the last card and hides its image; for example, with three cards it returns
            // entry 2 and hides image 2.
            int index = compositionInfoList.Count - 1;
            CompositionInfo curData = compositionInfoList[index];

            compositionImageList[index].gameObject.SetActiveFast(false);
            compositionInfoList.Remove(curData);
            return curData;
        }

        /// <summary>
        /// Replaces the pile with the result of Util.RandomSort and redraws its pictures. With
        /// shouldRevert false, every picture uses sprite 0, the fairy-tale picture, and isFairyTale
        /// is left as it is.
        /// </summary>
        public void ResetCard(List<CompositionInfo> compositionInfoList, bool shouldRevert)
        {
            this.compositionInfoList = Util.RandomSort(compositionInfoList);

            if (shouldRevert)
            {
                List<int> indexList = new List<int>();
                // Builds a random order of the indices 0 to 4 by drawing until all five are
                // present; this branch expects at least five cards and five images.
                while (indexList.Count < 5)
                {
                    int index = new System.Random().Next(5);
                    if (!indexList.Contains(index))
                    {
                        indexList.Add(index);
                    }
                }

                // startIndex is 0 or 1. With 0, cards at even steps of the order are fairy-tale,
                // giving three fairy-tale and two reality cards; with 1, cards at odd steps are,
                // giving two and three.
                int startIndex = Random.Range(0, 2);

                for (int i = 0; i < indexList.Count; i++)
                {
                    CompositionInfo compositionInfo = this.compositionInfoList[indexList[i]];
                    compositionInfo.isFairyTale = i % 2 == startIndex;
                    if (i % 2 == startIndex)
                    {
                        string spritePath = "Sprite/Icon/" + compositionInfo.spriteNameList[0];
                        compositionImageList[indexList[i]].sprite = QA.resourceMan.GetResource<Sprite>(spritePath);
                    }
                    else
                    {
                        string spritePath = "Sprite/Icon/" + compositionInfo.spriteNameList[1];
                        compositionImageList[indexList[i]].sprite = QA.resourceMan.GetResource<Sprite>(spritePath);
                    }
                }
            }
            else
            {
                for (int i = 0; i < this.compositionInfoList.Count; i++)
                {
                    CompositionInfo compositionInfo = this.compositionInfoList[i];
                    string spritePath = "Sprite/Icon/" + compositionInfo.spriteNameList[0];
                    compositionImageList[i].sprite = QA.resourceMan.GetResource<Sprite>(spritePath);
                }
            }

            // Every image is shown again, including those hidden by earlier pops.
            for (int i = 0; i < compositionImageList.Count; i++)
            {
                compositionImageList[i].gameObject.SetActiveFast(true);
            }
        }

        protected override Image GetRevertImage()
        {
            if(compositionImageList.Count == 0)
            {
                return null;
            }

            // Returns the image of the top card, the one a flip changes.
            return compositionImageList[compositionInfoList.Count - 1];
        }

        public override CompositionInfo GetCurrentInfo()
        {
            if(compositionInfoList.Count == 0)
            {
                return null;
            }

            return compositionInfoList[compositionInfoList.Count - 1];
        }

        protected override void Update()
        {
            base.Update();
            // When the pile is empty, there is no outline background and the marker sits at the
            // first image.
            if(compositionInfoList.Count == 0)
            {
                changeBackground.backgroundImage = null;
                handleSelectPosObj.transform.position = compositionImageList[0].transform.position;
                return;
            }


            int curIndex = compositionInfoList.Count - 1;

            // During a drag the marker moves one past the top, where SaveInfo would draw a dropped
            // card; for example, three cards give index 2 when idle and 3 while dragging.
            if (compositionBook != null && compositionBook.dragCompositionItem != null)
            {
                curIndex++;
            }

            handleSelectPosObj.transform.position = compositionImageList[curIndex].transform.position;

            changeBackground.SetContent(outlineImageList[curIndex]);

            for (int i = 0; i < outlineImageList.Count; i++)
            {
                outlineImageList[i].gameObject.SetActiveFast(i == curIndex);
            }
        }
    }
}
