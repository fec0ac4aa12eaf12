using System;
using System.Collections.Generic;

/// <summary>
/// State of one room object in EnvironmentInfo.roomObjectInfoDict: usedInfoList holds the ids of the
/// objects used on it, curPosId the object it currently sits in.
/// </summary>
[Serializable]
public class RoomObjectInfo
{
    public int id;
    public string name = "";
    public string modelName = "";
    public int curPosId;
    public List<int> usedInfoList = new List<int>();

    public void HandleUsed(int usedId, bool add)
    {
        // Each used id is listed at most once.
        if (add)
        {
            if (!usedInfoList.Contains(usedId))
            {
                usedInfoList.Add(usedId);
            }
        }
        else
        {
            usedInfoList.Remove(usedId);
        }
    }
}
