/*
 * Holds two first-time flags that both start true; ParseData overwrites them from a JSON string.
 */
using LitJson;
using UnityEngine;

public class TapeTangleMidMsgInfo : ToObjectInfo
{
    public bool isFirstStart = true;
    public bool isFirstFinish = true;

    public override void ParseData(string str)
    {
        JsonData jsonData = JsonMapper.ToObject(str);
        isFirstStart = (bool)jsonData["isFirstStart"];
        isFirstFinish = (bool)jsonData["isFirstFinish"];
    }
}
