/*
 * Holds the doodle puzzle's saved flags, read from a JSON string whose isHadDuster and isSucceed
 * fields must be booleans.
 */
using LitJson;

public class SecondDoodleMidMsg : ToObjectInfo
{
    public bool isSucceed;
    public bool isHadDuster;

    public override void ParseData(string str)
    {
        JsonData jsonData = JsonMapper.ToObject(str);
        isHadDuster = (bool)jsonData["isHadDuster"];
        isSucceed = (bool)jsonData["isSucceed"];
    }
}
