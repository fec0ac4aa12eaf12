/*
 * Saved state of the code puzzle, filled from JSON by ParseData: the item-to-slot map, the
 * selected handle group, the solved flag and a dialog flag.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;

namespace UI.Globe
{
    public class GlobeMidMsgInfo : ToObjectInfo
    {
        /// 空格选项
        public Dictionary<int, int> globeEmptySlotInfoDict = new Dictionary<int, int>();

        /// <summary>
        /// -1 means no group was chosen; Globe's triggers set 0 or 1.
        /// </summary>
        public int selectGroup = -1;

        public bool isSpell;
        
        public bool showFinishDialog;

        public override void ParseData(string str)
        {
            JsonData jsonData = (JsonData)LitJson.JsonMapper.ToObject(str);

            isSpell = (bool)jsonData[nameof(isSpell)];
            selectGroup = (int)jsonData[nameof(selectGroup)];
            showFinishDialog = (bool)jsonData[nameof(showFinishDialog)];
            
            // JSON object keys are strings, so each key and value is turned to text and parsed;
            // for example, {"2":1} puts item 2 in slot 1. Entries are added over the existing
            // dictionary, not swapped in.
            foreach (DictionaryEntry pair in (IDictionary)jsonData[nameof(globeEmptySlotInfoDict)])
            {
                globeEmptySlotInfoDict[int.Parse(pair.Key.ToString())] = int.Parse(pair.Value.ToString());
            }
        }
    }
}
