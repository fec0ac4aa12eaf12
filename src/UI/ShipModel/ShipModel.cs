/*
 * Handles a ship-model page. On enable it counts the listed items whose saved value exists and
 * differs from 1200013, and stores the result in a static counter. It gives every item the same
 * callback. On its first run, that callback locks player movement and after 2 s shows a dialog
 * tip. Closing the tip restores the exit state, adds task 300198 and hides the page.
 * ShipModelItemMidMsgInfo fills the id-to-value dictionary from JSON.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI.ShipModel
{
    public class ShipModel : MonoBehaviour
    {
        public List<ShipModelItem> shipModelItemList = new List<ShipModelItem>();
        public List<GameObject> shipModeList = new List<GameObject>();

        private bool isFirst = true;

        public static int index;

        private ShipModelItemMidMsgInfo shipModelItemMidMsgInfo;

        private void OnEnable()
        {
            shipModelItemMidMsgInfo = DataUtil.GetMidMsgInfo<ShipModelItemMidMsgInfo>("shipModel");
            Debug.LogError(shipModelItemMidMsgInfo.ToString());
            // index is static, so all instances share it, and each enable resets and recounts it.
            index = 0;
            for (int i = 0; i < shipModelItemList.Count; i++)
            {
                int _id = shipModelItemList[i].id;
                if (shipModelItemMidMsgInfo.shipModelItemInfoDict.ContainsKey(_id) &&
                    shipModelItemMidMsgInfo.shipModelItemInfoDict[_id] != 1200013)
                {
                    index++;
                }
            }
        }

        void Start()
        {
            for (int i = 0; i < shipModelItemList.Count; i++)
            {
                shipModelItemList[i].SetContent(new Util.NoneParamFunction((() =>
                {
                    Debug.LogError("!!!!!!!!!!!!");
                    // isFirst is per instance and is not reset in OnEnable, so the tip sequence
                    // runs once for this component however many items call back.
                    if (isFirst)
                    {
                        isFirst = false;
                        GameController.manager.disablePlayerMove = true;
                        Util.DelayExecuteWithSecond(2f, (() =>
                        {
                            QA.dialogUI.ShowTip("100002_dialog_370",(() =>
                            {
                                QA.interfaceUIMan.SetExitState(true);
                                QA.taskMan.AddTaskId(300198);
                                QA.interfaceUIMan.HidePage("ChapterOneShipmodel");
                            }));
                        }));
                    }
                })));
            }
        }
    }

    public class ShipModelItemMidMsgInfo : ToObjectInfo
    {
        public override void ParseData(string str)
        {
            LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(str);
            // Each key and value of the JSON object is parsed as an int. A repeated key overwrites
            // the earlier entry, and a non-numeric one makes int.Parse throw.
            foreach (System.Collections.DictionaryEntry key in (System.Collections.IDictionary)jsonData["shipModelItemInfoDict"])
            {
                shipModelItemInfoDict[int.Parse(key.Key.ToString())] = (int.Parse(key.Value.ToString()));
            }
        }

        public Dictionary<int, int> shipModelItemInfoDict = new Dictionary<int, int>();
    }
}
