/*
 * Holds one stage's settings read from JSON, and can make a field-by-field copy of them.
 */
using System.Collections.Generic;
using LitJson;

namespace Pooyan
{
    public class PooyanStageInfo
    {
        public int stage;
        public float interval;
        public int special;
        public int balloon;
        public int apple;
        public List<int> foxHP;
        public int foxCount;

        public static PooyanStageInfo ParseData(JsonData jsonData)
        {
            PooyanStageInfo info = new PooyanStageInfo();
           
            info.stage = (int)jsonData["stage"];
            info.interval = PooyanGroupInfo.ToFloat(jsonData["interval"]);
            info.special = (int)jsonData["special"];
            info.balloon = (int)jsonData["balloon"];
            info.apple = (int)jsonData["apple"];
            info.foxHP = new List<int>();
            // An empty foxHP array gives an empty list.
            foreach (JsonData foxHP in jsonData["foxHP"])
            {
                info.foxHP.Add((int)foxHP);
            }
            // The fox total is derived rather than read: six per stage on a base of 26, so stage 2
            // gives 26 + 12 = 38.
            info.foxCount = 26 + info.stage * 6;


            return info;
        }

        public static PooyanStageInfo Copy(PooyanStageInfo info)
        {
            // The foxHP list is assigned by reference, so the copy and the source share one list
            // and changes to its entries show in both.
            return new PooyanStageInfo()
            {
                stage = info.stage,
                interval = info.interval,
                special = info.special,
                balloon = info.balloon,
                apple = info.apple,
                foxHP = info.foxHP,
                foxCount = info.foxCount
            };
        }
    }
}
