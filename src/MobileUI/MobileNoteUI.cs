/*
 * On enable, always shows the third note row, and shows the first note row and enables the third
 * select handle only when task 11004 is present.
 */
using System.Collections.Generic;

using UnityEngine;


namespace MobileUI
{
    public class MobileNoteUI : MonoBehaviour
    {
        public List<MobileNoteItem> mobileNoteItemList = new List<MobileNoteItem>();

        public HandleSelectGroup handleSelectGroup;

        private void OnEnable()
        {
            mobileNoteItemList[2].gameObject.SetActiveFast(true);
            mobileNoteItemList[0].gameObject.SetActiveFast(QA.taskMan.HasTaskId(11004));
            handleSelectGroup.handleSelectUIList[2].enable = QA.taskMan.HasTaskId(11004);
        }

    }
}
