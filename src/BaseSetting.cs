using System;
using UnityEngine;


/// <summary>
/// Shared tuning values. Once GameController.manager exists, BlurBackground copies iterations,
/// blurSpread and downSample from here, replacing its own inspector values.
/// </summary>
public class BaseSetting : MonoBehaviour
{
    #region 玩家相关
    [Header("人物相关")]
    /// <summary>
    /// 玩家走水平速度
    /// </summary>
    public float playerWalkSpeedH;

    /// <summary>
    /// 玩家走竖直速度
    /// </summary>
    public float playerWalkSpeedV;

    /// <summary>
    /// 玩家跑水平速度
    /// </summary>
    public float playerRunSpeedH;

    /// <summary>
    /// 玩家跑竖直速度
    /// </summary>
    public float playerRunSpeedV;

    /// <summary>
    /// 玩家跑斜方向速度
    /// </summary>
    public float playerRunSpeedHV;

    /// <summary>
    /// 玩家走斜方向速度
    /// </summary>
    public float playerWalkSpeedHV;
    /// <summary>
    /// 当移动距离超过此值时，则点击移动时会默认跑
    /// </summary>
    public float moveToRunDistance = 100f;

    /// <summary>
    /// 虚拟摇杆移动长度等于摇杆长度的np比例后，跑步
    /// </summary>
    public float rockerMoveMaxDistance = 200f;

    /// <summary>
    /// 当单点玩家多少时间后，不算点击
    /// </summary>
    public float longTimeClickDuration = 0.2f;
    #endregion

    #region 图像相关
    /// <summary>
    /// downSample divides the screen size, so it must stay at least 1. Zero iterations gives only a
    /// downscale.
    /// </summary>
    [Header("背景模糊")]
    /// <summary>
    /// 迭代模糊背景次数 建议2-3次
    /// </summary>
    [Range(0, 4)]
    public int iterations = 3;

    /// <summary>
    /// 模糊参数 0.2-3
    /// </summary>
    [Range(0.2f, 3.0f)]
    public float blurSpread = 0.6f;

    /// <summary>
    /// 模糊作用时，基于屏幕的压缩分辨率 建议2-8
    /// </summary>
    [Range(1, 8)]
    public int downSample = 2;

    #endregion
}
