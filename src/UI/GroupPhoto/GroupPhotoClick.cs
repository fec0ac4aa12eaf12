/*
 * After base setup, sets the clickable id to 800194 in chapter 100001 and to 800202 in any other
 * chapter.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace UI.GroupPhoto
{
    public class GroupPhotoClick : ClickableUI
    {
        protected override void Start()
        {
            base.Start();

            if (GameController.manager.envInfo.curChapter == 100001)
            {
                id = 800194;
            }
            else
            {
                id = 800202;
            }
        }
    }
}
