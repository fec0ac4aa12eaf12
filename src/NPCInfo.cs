/*
 * Holds an NPC's name and its list of state entries.
 */
using System.Collections.Generic;

public class NPCInfo
{
    public string name;
    public List<NPCStateInfo> stateInfoList = new List<NPCStateInfo>();
}
