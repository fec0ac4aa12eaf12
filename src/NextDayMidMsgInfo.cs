/*
 * Holds the target section: it defaults to the current section and is replaced from the JSON
 * "changeSection" field.
 */
using LitJson;

public class NextDayMidMsgInfo : ToObjectInfo
{
    public int changeSection = GameController.manager.envInfo.curSection;

    public override void ParseData(string str)
    {
        JsonData jsonObject = JsonMapper.ToObject(str);
        changeSection = (int)jsonObject["changeSection"];
    }
}
