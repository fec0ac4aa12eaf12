/*
 * Moves a transform along an arch: DOTween drives a value linearly from 0 to 1, and each update
 * sets localPosition from Parabola, which interpolates x and z in a straight line and lifts y by a
 * hump; the start position is read once beforehand.
 */
using System;
using DG.Tweening;
using UnityEngine;

public static class ParabolaCurve
{
    public static void StartMove(Transform moveObj, Vector3 pos, float duration, float height = 2, Util.NoneParamFunction finishCallback = null)
    {
        var startPos = moveObj.localPosition;
        DOTween.To(value =>
        {
            moveObj.localPosition = Parabola(startPos, pos, height, value);
        }, 0, 1, duration).SetEase(Ease.Linear).OnComplete(() =>
        {
            finishCallback?.Invoke();
        });
    }
    
    /*
     * 函数y=Axx+Bx+C
     * 就是y等于A乘以x的平方加上B乘以x，C是常数项。
     * A决定曲线开口方向和大小,当A>0时开口向上,当A<0时，开口向下。
     * 单独来看对称轴x=-b/2a
     */
    /// <summary>
    /// 二次函数抛物线
    /// </summary>
    /// <param name="start">起点</param>
    /// <param name="end">终点</param>
    /// <param name="height">高度系数，最高点比直线插值高出5倍该值</param>
    /// <param name="t">0~1</param>
    /// <returns></returns>
    public static Vector3 Parabola(Vector3 start, Vector3 end, float height, float t)
    {
        float Func(float x)
        {
            // 20·h·(x−x²) is zero at x 0 and 1 and peaks at x 0.5 as 5·h, so a height of 2 puts
            // the midpoint 10 units above the straight line.
            return 20f * (-height * x * x + height * x);
        }

        var mid = Vector3.Lerp(start, end, t);

        return new Vector3(mid.x, Func(t) + Mathf.Lerp(start.y, end.y, t), mid.z);
    }
}
