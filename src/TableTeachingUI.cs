/*
 * Shows a tutorial panel in which a bowl image repeatedly moves along a quadratic Bézier curve
 * from a start point to an end point. The close button stops the motion and hides the panel, and
 * disabling the panel queues a dialog tip 0.38 s later.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TableTeachingUI : MonoBehaviour
{
    public Button closeBtn;
    public Image bowlImage;
    public Transform startTransform;
    public Transform controlTransform;
    public Transform endTransform;

    private Tween move;
    private float time = 2;         //设置路径时间
    private float pointCount = 3;   //运动点个数
    //Bezier2曲线路径 可以根据上一方法（Bezier2）封装而来
    private Vector3[] Bezier2Path(Vector3 startPos, Vector3 controlPos, Vector3 endPos)
    {
        // Samples the curve at t = i / pointCount for i = 1..3, which gives t = 1/3, 2/3 and 1.
        // The point at t = 0 is left out because Start already places the bowl at the start
        // position, and the last point equals endPos.
        Vector3[] points = new Vector3[(int)pointCount];
        for (int i = 1; i <= pointCount; i++)
        {
            float t = i / pointCount;
            points[i-1] = Bezier2(startPos, controlPos, endPos, t);
        }

        return points;
    }
    /// <summary>
    /// 初始化，让碗从起点开始沿路径循环移动
    /// </summary>
    void Start()
    {
        bowlImage.transform.position = startTransform.position;
        Vector3[] paths = Bezier2Path(startTransform.position, controlTransform.position, endTransform.position);
        // With a linear path type the bowl moves in straight segments between the three samples.
        // It waits 0.68 s before its first run and then loops indefinitely until the close button
        // kills the tween.
        move = bowlImage.transform.DOPath(paths, time, PathType.Linear, PathMode.Full3D).SetLoops(-1).SetDelay(0.68f);
        closeBtn.onClick.AddListener(() =>
        {
            move.Kill();
            gameObject.SetActiveFast(false);
        });
    }

    private void OnDisable()
    {
        Util.DelayExecuteWithSecond(0.38f, () =>
        {
            QA.dialogUI.ShowTip("100002_game_47");
        });
    }

    /// <summary>
    /// 二次贝塞尔曲线（三点法）   
    /// </summary>    
    /// <param name="startPos">起始点位置</param>   
    /// <param name="controlPos">控制点位置</param>    
    /// <param name="endPos">终点位置</param>  
    /// <param name="t">当前时间</param>
    public Vector3 Bezier2(Vector3 startPos, Vector3 controlPos, Vector3 endPos , float t)  
    {
        return (1 - t) * (1 - t) * startPos + 2 * t * (1 - t) * controlPos + t * t * endPos;  
    }  
}
