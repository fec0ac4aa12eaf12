/*
 * Picks an ending from the branch flags loaded by Init. GetEnding writes its choice into
 * info.killType as well as returning it. Init must run first, because info stays null until then.
 */
using UnityEngine;

public class PlotBranchManager
{
    public PlotBranchInfo info;

    private PlotBranchInfoMidMsgInfo branchInfoMidMsgInfo;

    /// <summary>
    /// 获得结局
    /// </summary>
    /// <param name="isJudgeKill">是否有审判杀人</param>
    public KillType GetEnding(bool isJudgeKill, bool isFox)
    {
        // There are three rule sets. Without isFox, three flags decide. With isFox, isGoodAndEvil
        // joins them. With a judged kill, isKill must also be 1 for Fail or 3 for Success. All
        // tested flags true gives Fail, all false gives Success, and any mix gives Commonly. For
        // example, isFox and isJudgeKill with all four flags false but isKill 2 yields Commonly.
        if (!isFox)
        {
            if (info.isRealDrug && info.isCopyCard && info.isConfess)
            {
                info.killType = KillType.Fail;
            }
            else if (!info.isRealDrug && !info.isCopyCard && !info.isConfess)
            {
                info.killType = KillType.Success;
            }
            else
            {
                info.killType = KillType.Commonly;
            }
        }
        else
        {
            if (!isJudgeKill)
            {
                if (info.isRealDrug && info.isCopyCard && info.isConfess && info.isGoodAndEvil)
                {
                    info.killType = KillType.Fail;
                }
                else if (!info.isRealDrug && !info.isCopyCard && !info.isConfess && !info.isGoodAndEvil)
                {
                    info.killType = KillType.Success;

                }
                else
                {
                    info.killType = KillType.Commonly;
                }
            }
            else
            {
                if (info.isRealDrug && info.isCopyCard && info.isConfess && info.isGoodAndEvil && info.isKill == 1)
                {
                    info.killType = KillType.Fail;
                }
                else if (!info.isRealDrug && !info.isCopyCard && !info.isConfess && !info.isGoodAndEvil && info.isKill == 3)
                {
                    info.killType = KillType.Success;

                }
                else
                {
                    info.killType = KillType.Commonly;
                }
            }

        }


        return info.killType;
    }

    public void Init()
    {
        branchInfoMidMsgInfo = DataUtil.GetMidMsgInfo<PlotBranchInfoMidMsgInfo>("plotBranch");
        // info is the same object held by the parsed message, so writes to info, including
        // killType, are also seen through branchInfoMidMsgInfo.
        info = branchInfoMidMsgInfo.plotBranchInfo;
    }
}
