/*
 * Records which of four NPCs the player has clicked and requests the "Sociable Kind" Steam
 * achievement once all four flags are set. The flags live in an info object fetched under the key
 * "npc" in OnEnable, which must run before any click reaches PointerClickDetailOperation. OnEnable
 * also hides every renderer in npcMeshRendererList in section 200011 once task 300348 exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPCMidMsgInfo: ToObjectInfo
{
    public bool doubleNPC;
    public bool backNPC;
    public bool teacherNPC;
    public bool normalNPC;
}

public class ChapterTwoNPC : ClickableObject
{
    public List<MeshRenderer> npcMeshRendererList = new List<MeshRenderer>();
    private NPCMidMsgInfo nPCMidMsgInfo;

    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();
        // Each click sets only the flag that matches this object's id. Any other id leaves the
        // flags as they are but still runs the base click and the achievement check.
        switch(id)
        {
            case 800534:
                nPCMidMsgInfo.teacherNPC=true;
                break;
            case 800533:
                nPCMidMsgInfo.normalNPC=true;
                break;
            case 800535:
                nPCMidMsgInfo.doubleNPC=true;
                break;
            case 800557:
                nPCMidMsgInfo.backNPC=true;
                break;
        }
        
        // The check runs on every click, so the unlock is requested again on each click after all
        // four flags are true.
        if(nPCMidMsgInfo.backNPC&&nPCMidMsgInfo.teacherNPC&&nPCMidMsgInfo.normalNPC&&nPCMidMsgInfo.doubleNPC)
        {
            GameController.manager.steamAchi.UnlockAchievements("Sociable Kind");
        }
    }

    private void OnEnable()
    {
        nPCMidMsgInfo = DataUtil.GetMidMsgInfo<NPCMidMsgInfo>("npc");
        if(GameController.manager.envInfo.curSection==200011)
        {
            if(QA.taskMan.HasTaskId(300348))
            {
                for(int i=0;i<npcMeshRendererList.Count;i++)
                {
                    npcMeshRendererList[i].gameObject.SetActiveFast(false);
                    // Besides hiding the model, its hidden state is registered with the
                    // environment info under the transform's name.
                    GameController.manager.envInfo.RegisterModelState(npcMeshRendererList[i].transform.name,false);
                }
            }
        }
    }

}
