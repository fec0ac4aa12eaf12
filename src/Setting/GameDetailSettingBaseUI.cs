/*
 * Base for a settings page whose rows are GameDetailSettingItem entries. selectedItem marks the
 * highlighted row, Enable starts at the first row, and SelectPrev and SelectNext step through
 * itemList with wrap-around. Subclasses override Back, Confirm and Reset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Setting
{
    public class GameDetailSettingBaseUI : MonoBehaviour
    {
        public List<GameDetailSettingItem> itemList;
        [HideInInspector] public GameDetailSettingItem selectedItem;

        public virtual void Back(Util.NoneParamFunction callback = null)
        {
            selectedItem = null;
            callback?.Invoke();
        }

        public virtual void Enable()
        {
            selectedItem = itemList[0];
        }

        public virtual void Confirm()
        {
        }

        public virtual void SelectPrev()
        {
            // Adding Count before the modulo keeps the index non-negative: with 4 items, stepping
            // back from index 0 gives (0 - 1 + 4) % 4 = 3, which is the last item.
            var index = (itemList.IndexOf(selectedItem) - 1 + itemList.Count) % itemList.Count;
            selectedItem = itemList[index];
        }

        public virtual void SelectNext()
        {
            // With no row selected, IndexOf returns -1, so this picks index 0; from the last row
            // it wraps to 0.
            var index = (itemList.IndexOf(selectedItem) + 1) % itemList.Count;
            selectedItem = itemList[index];
        }

        public virtual void Reset()
        {
        }
    }
}
