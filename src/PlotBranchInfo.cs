/*
 * Holds the story-branch flags used to pick an ending and fills them from a JSON string whose
 * "plotBranchInfo" object carries four booleans and the integer isKill.
 */
using System;
using UnityEngine;

#region PlotInfo
[Serializable]
public class PlotBranchInfoMidMsgInfo : ToObjectInfo
{
    public PlotBranchInfo plotBranchInfo = new PlotBranchInfo();

    public override void ParseData(string str)
    {
        var jsonObj = LitJson.JsonMapper.ToObject(str)["plotBranchInfo"];
        plotBranchInfo.isConfess = (bool)jsonObj["isConfess"];
        plotBranchInfo.isRealDrug = (bool)jsonObj["isRealDrug"];
        plotBranchInfo.isCopyCard = (bool)jsonObj["isCopyCard"];
        plotBranchInfo.isGoodAndEvil = (bool)jsonObj["isGoodAndEvil"];
        // killType is not read from the JSON and keeps whatever value the object already had.
        plotBranchInfo.isKill = (int)jsonObj["isKill"];
    }
}

[Serializable]
public class PlotBranchInfo
{
    public bool isRealDrug;
    public bool isCopyCard;
    public bool isConfess;
    public bool isGoodAndEvil; // true 善 ，false 恶
    public int isKill;
    public KillType killType;
    public PlotBranchInfo(bool isRealDrug, bool isCopyCard, bool isConfess, bool goodAndEvil, int isKill)
    {
        this.isRealDrug = isRealDrug;
        this.isCopyCard = isCopyCard;
        this.isConfess = isConfess;
        this.isGoodAndEvil = goodAndEvil;
        this.isKill = isKill;
    }

    /// <summary>
    /// Defaults before any data is parsed: every flag is false except isGoodAndEvil, and isKill is
    /// 2, which matches neither the 1 nor the 3 tested in PlotBranchManager.GetEnding.
    /// </summary>
    public PlotBranchInfo()
    {
        this.isRealDrug = false;
        this.isCopyCard = false;
        this.isConfess = false;
        this.isGoodAndEvil = true;
        this.isKill = 2;
    }
}
#endregion
