/*
 * Each frame, shows a found-by-name corridor object only while this object's x position is greater
 * than positionX.
 */
using UnityEngine;

/*
    2、2场景中
    走廊对应的物体
*/
public class CorridorCamera : MonoBehaviour
{
    /*
        走廊关闭和打开的位置
    */
    public float positionX;
    private GameObject corridor;

    private void Start()
    {
        corridor = GameObject.Find("ZhuCY_kt_tieTu10_Qiang1 (1)");
    }

    // 打开关闭走廊
    private void Update()
    {
        corridor.SetActiveFast(transform.position.x > positionX);
    }
}
