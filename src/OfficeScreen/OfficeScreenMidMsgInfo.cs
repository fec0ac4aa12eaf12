/*
 * Reads the unlockComputer and clickGame flags by key from a JSON object string.
 */
using LitJson;

namespace OfficeScreen
{
	public class OfficeScreenMidMsgInfo : ToObjectInfo
	{
		public bool unlockComputer;

		public bool clickGame;

		public override void ParseData(string str)
		{
			JsonData jsonData = JsonMapper.ToObject(str);
			unlockComputer = (bool)jsonData["unlockComputer"];
			clickGame = (bool)jsonData["clickGame"];
		}
	}
}
