/// <summary>
/// Article ids of room objects, used as keys of EnvironmentInfo.roomObjectInfoDict.
/// </summary>
public enum BaitRoomObj
{
	PuPuInfo = 800229
}
