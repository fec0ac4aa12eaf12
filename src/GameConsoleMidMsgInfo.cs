/*
 * Holds the game console puzzle's saved progress, the battery count and three handled flags, and
 * fills them from a JSON string.
 */
using System;
using DG.Tweening;
using LitJson;
using TinyMessenger;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GameConsoleMidMsgInfo : ToObjectInfo
{
    public int batteryCount;
    public bool handleGameSwitch;
    public bool handleGameScreen;
    public bool handleNote;

    /// <summary>
    /// Each key is read straight from the parsed object with an explicit cast, so the text is
    /// expected to carry all four keys with matching types.
    /// </summary>
    public override void ParseData(string str)
    {
        JsonData jsonData = JsonMapper.ToObject(str);
        batteryCount = (int)jsonData["batteryCount"];
        handleGameSwitch = (bool)jsonData["handleGameSwitch"];

        handleGameScreen = (bool)jsonData["handleGameScreen"];
        handleNote = (bool)jsonData["handleNote"];
    }
}
