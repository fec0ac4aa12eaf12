/// <summary>
/// One NPC state entry: chapter, section, and start and end task ids.
/// </summary>
public class NPCStateInfo
{
    public int chapter;
    public int section;
    public int startTaskId;
    public int endTaskId;
}
