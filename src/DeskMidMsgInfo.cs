/*
 * Holds a tutorial flag and a count, which ParseData reads from a JSON string that must contain
 * both keys.
 */
using Cysharp.Threading.Tasks;
using LitJson;

public class DeskMidMsgInfo:ToObjectInfo {
	public bool showTutorial;
	public int count;
	public override void ParseData(string str) {
		JsonData obj = JsonMapper.ToObject(str);
		this.showTutorial = (bool)obj["showTutorial"];
		this.count = (int)obj["count"];
	}

}
