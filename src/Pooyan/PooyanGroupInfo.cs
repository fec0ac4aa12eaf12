/*
 * Holds one spawn entry from the group JSON: the delay before spawning and the data's position
 * value.
 */
using LitJson;
using UnityEngine;

namespace Pooyan
{
    public class PooyanGroupInfo 
    {
        public float interval;
        public int position;

        public static PooyanGroupInfo ParseData(JsonData jsonData)
        {
            return new PooyanGroupInfo
            {
                interval = ToFloat(jsonData["interval"]),
                position = (int)jsonData["position"]
            };
        }

        /// <summary>
        /// Accepts a JSON number stored as double, long or int, so whole-number intervals parse
        /// too.
        /// </summary>
        internal static float ToFloat(JsonData value)
        {
            if (value.IsDouble) return (float)(double)value;
            if (value.IsLong) return (float)(long)value;
            return (float)(int)value;
        }

    }

}
