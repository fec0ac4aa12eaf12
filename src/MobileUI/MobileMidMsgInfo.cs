/*
 * Holds two lists of read states. ParseData rebuilds both lists from the integer arrays stored
 * under noteStateList and favouriteStateList in a JSON string, casting each number to
 * MobileMidMsgReadType.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace MobileUI
{
    public class MobileMidMsgInfo : ToObjectInfo
    {
        /// <summary>
        /// These are the defaults until ParseData runs: two Unread entries, then one Locked.
        /// </summary>
        public List<MobileMidMsgReadType> noteStateList = new List<MobileMidMsgReadType>()
        {
            MobileMidMsgReadType.Unread,
            MobileMidMsgReadType.Unread,
            MobileMidMsgReadType.Locked,
        };

        public List<MobileMidMsgReadType> favouriteStateList = new List<MobileMidMsgReadType>()
        {
            MobileMidMsgReadType.Unread,
        };

        public override void ParseData(string str)
        {
            JsonData jd = JsonMapper.ToObject(str);
            JsonData noteStateListJD = jd["noteStateList"];

            // Both lists are emptied before either array is read, so parsed values replace the
            // defaults instead of appending to them. An empty JSON array leaves its list empty.
            noteStateList.Clear();
            favouriteStateList.Clear();
            for (int i = 0; i < noteStateListJD.Count; i++)
            {
                noteStateList.Add((MobileMidMsgReadType)(int)noteStateListJD[i]);
            }

            JsonData favouriteStateListJD = jd["favouriteStateList"];
            for (int i = 0; i < favouriteStateListJD.Count; i++)
            {
                favouriteStateList.Add((MobileMidMsgReadType)(int)favouriteStateListJD[i]);
            }
        }
    }
}
