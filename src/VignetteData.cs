/*
 * Holds vignette filter settings as a value type; assigning it copies all six fields.
 */
using UnityEngine;

public struct VignetteData{
    //是否滤镜
    public bool _enabled;
    //半径
    public float _radius;
    //衰减值
    public float _fadeSize;
    //偏移量
    public Vector2 _offset;
    //是否指向圆
    public bool _forceCircle;
    //是否是圆形
    public bool _circular;

    /// <summary>
    /// Assigns each argument to its field unclamped; forceCircular goes into _forceCircle.
    /// </summary>
    public VignetteData(bool enabled,float radius,float fadeSize,Vector2 offset,bool forceCircular,bool circular){
        _enabled = enabled;
        _radius = radius;
        _fadeSize = fadeSize;
        _offset = offset;
        _forceCircle = forceCircular;
        _circular = circular;
    }
}
