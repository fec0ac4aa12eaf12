/*
 * Data for one QTE: a list of percent and addValue pairs, plus minusTime and minusPercent.
 */
using System.Collections.Generic;
using UnityEngine;

// 整体信息
public class QTEInfo
{
    public List<QTEPercentInfo> percentInfoList = new List<QTEPercentInfo>();
    public float minusTime;
    public float minusPercent;
}

// 单个信息
public class QTEPercentInfo
{
    public float percent;
    public float addValue;
}
