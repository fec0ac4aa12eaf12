/*
 * On each enable, hides every photo and then shows one chosen by the current section: 200003 shows
 * index 0, 200002 shows index 2 along with the schedule, and any other section shows index 1. The
 * list needs at least three images.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI.GroupPhoto
{
    public class GroupPhoto : MonoBehaviour
    {
        public List<Image> groupPhotoList = new List<Image>();

        public GameObject schedule;

        private void OnEnable()
        {
            schedule.SetActiveFast(GameController.manager.envInfo.curSection == 200002);
            ResetGroupPhoto();
            if (GameController.manager.envInfo.curSection == 200003)
            {
                groupPhotoList[0].gameObject.SetActiveFast(true);
            }
            else if (GameController.manager.envInfo.curSection == 200002)
            {
                groupPhotoList[2].gameObject.SetActiveFast(true);
            }
            else
            {
                groupPhotoList[1].gameObject.SetActiveFast(true);
            }
        }

        private void ResetGroupPhoto()
        {
            for (int i = 0; i < groupPhotoList.Count; i++)
            {
                groupPhotoList[i].gameObject.SetActiveFast(false);
            }
        }
    }
}
