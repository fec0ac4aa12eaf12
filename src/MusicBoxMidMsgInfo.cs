/*
 * Saved music-box state, written to JSON by ToString and read back by ParseData.
 */
using System.Collections.Generic;
using LitJson;

public class MusicBoxMidMsgInfo : ToObjectInfo
{
    public bool isUsedHandle = false;
    public List<int> puppetIdList = new List<int>();

    public override string ToString()
    {
        return JsonMapper.ToJson(this);
    }

    public override void ParseData(string str)
    {
        JsonData res = JsonMapper.ToObject(str);
        isUsedHandle = (bool)res["isUsedHandle"];
        JsonData tmp = res["puppetIdList"];
        // Ids are appended to the existing list, which is empty on a new instance.
        for (int i = 0; i < tmp.Count; i++)
        {
            puppetIdList.Add((int) tmp[i]);
        }
    }
}
