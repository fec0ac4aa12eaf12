using UnityEngine;

/// <summary>
/// Per-scene limits. Left and right bound camera X; top and bottom set the FOV depth range and the
/// lowest camera Z. CameraTransform may move left and right.
/// </summary>
public class CameraSetting : MonoBehaviour
{
    public Transform leftTrans;
    public Transform rightTrans;
    public Transform topTrans;
    public Transform bottomTrans;

    /// <summary>
    /// 最小的视野范围， 正值表示渲染范围越大，0表示无第三人称景象， 负值表示同一地点不同角度会有不同地点的物体渲染出来
    /// </summary>
    public float minFov;
    /// <summary>
    /// 最大视野范围， 理论值为255，一般小于180
    /// </summary>
    public float maxFov;

    /// <summary>
    /// 当处于很大的fov时，fov的变化，调完这些值后请调整那个fov插值变化地图那个
    /// </summary>
    public float fovChangeSpeed;

    /// <summary>
    /// 当camera在scene的时，人物距离相机的距离
    /// </summary>
    public float distanceToPlayer;


    public bool lookAtTarget;

    #region 跟随下的（非fov）
    public float cameraFollowSpeed;
    public float cameraChangeDistanceSpeed;
    public float rotateSpeed;
    #endregion
}
