/*
 * Fills installCount and magneticBoxInfoDict from a JSON string. Because JSON object keys are
 * strings, each key and value is turned into text and parsed to int. Entries are assigned by key,
 * so entries already in the dictionary are overwritten, never cleared.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine; using Cysharp.Threading.Tasks; using UnityEngine.UI; using DG.Tweening;
using InControl;
using TinyMessenger;
using LitJson;

public class MagneticBoxMidMsgInfo : ToObjectInfo
{
    public Dictionary<int, int> magneticBoxInfoDict = new Dictionary<int, int>();

    public int installCount;

    public override void ParseData(string str)
    {
        JsonData jsonData = JsonMapper.ToObject(str);
        installCount = (int)jsonData["installCount"];
        foreach (DictionaryEntry item in (IDictionary)jsonData["magneticBoxInfoDict"])
        {
            magneticBoxInfoDict[int.Parse(item.Key.ToString())] = int.Parse(item.Value.ToString());
        }
    }
}
