using LitJson;
using NoteBook;
using System;
using System.Collections;
using System.Collections.Generic;

//玩家信息存档
[Serializable]
public class UserInfo : ToObjectInfo
{
    public bool hasInfo = false;
    public bool hasWhiteShoes = false;
    public List<int> toolIdList = new List<int>();
    public Dictionary<int, NoteInfo> noteDict = new Dictionary<int, NoteInfo>();
    public Dictionary<int, StoryInfo> storyDict = new Dictionary<int, StoryInfo>();
    public Dictionary<int, RoleInfo> characterDict = new Dictionary<int, RoleInfo>();
    // Mid-message key -> that info's JSON text, read by DataUtil.GetMidMsgInfo.
    public Dictionary<string, string> midMsgDict = new Dictionary<string, string>();
    public byte[] screenShotData = new byte[0];

    /// <summary>
    /// Writes every cached mid-message info back into midMsgDict as JSON, so the save holds the
    /// current puzzle states.
    /// </summary>
    public void ParseMidMsg()
    {
        foreach (KeyValuePair<string, ToObjectInfo> item in GameController.manager.midMsgInfoDict)
        {
            midMsgDict[item.Key] = item.Value.ToString();
        }
    }

    /// <summary>
    /// Reads the JSON written by ToString. Dictionary keys come back as strings and are parsed to
    /// int; notes keep their saved order. A missing key throws, and the callers
    /// (DataStorageManager.ParseInfo, Copy) then fall back to a fresh UserInfo.
    /// </summary>
    public override void ParseData(string str)
    {
        JsonData dataJD = JsonMapper.ToObject(str);

        this.hasInfo = (bool)dataJD["hasInfo"];
        this.hasWhiteShoes = (bool)dataJD["hasWhiteShoes"];

        JsonData toolIdListJD = dataJD["toolIdList"];
        for (int i = 0; i < toolIdListJD.Count; i++)
        {
            this.toolIdList.Add((int)toolIdListJD[i]);
        }

        foreach (DictionaryEntry item in (IDictionary)dataJD["noteDict"])
        {
            this.noteDict[int.Parse(item.Key.ToString())] = NoteInfo.ParseData((JsonData)item.Value);
        }

        foreach (DictionaryEntry item in (IDictionary)dataJD["storyDict"])
        {
            this.storyDict[int.Parse(item.Key.ToString())] = StoryInfo.ParseData((JsonData)item.Value);
        }

        foreach (DictionaryEntry item in (IDictionary)dataJD["characterDict"])
        {
            this.characterDict[int.Parse(item.Key.ToString())] = RoleInfo.ParseData((JsonData)item.Value);
        }

        foreach (DictionaryEntry item in (IDictionary)dataJD["midMsgDict"])
        {
            this.midMsgDict[item.Key.ToString()] = (string)(JsonData)item.Value;
        }

        JsonData screenShotJD = dataJD["screenShotData"];
        this.screenShotData = new byte[screenShotJD.Count];
        for (int i = 0; i < screenShotJD.Count; i++)
        {
            this.screenShotData[i] = (byte)(int)screenShotJD[i];
        }
    }
}
