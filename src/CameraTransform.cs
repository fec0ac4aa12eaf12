/*
 * Marks a trigger zone that changes the camera while the player is inside it. On enter, once
 * CameraManager and the scene camera setting exist, it can hand its rotation and distance
 * overrides to CameraControl and move the shared edge markers. On exit it sets both overrides back
 * to 0, which CameraControl reads as "use defaults".
 */
using UnityEngine;
/// <summary>
/// 场景动态调节相机变化的组件，主要用于遮挡问题，当挡着玩家时，会改变相机的水平旋转量和距离
/// </summary>
public class CameraTransform : MonoBehaviour
{
    [Header("位置")]
    public bool canChangeTransform;
    public float targetRotateY;
    public float targetPosZ;

    [Header("边界")]
    public bool canChangeEdge;
    public Transform leftTrans;
    public Transform rightTrans;
    void OnTriggerEnter(Collider other)
    {
        // The enter work is given to Util.DelayExecute together with a readiness check, so a
        // trigger fired before the camera objects exist is not lost.
        Util.DelayExecute(() =>
        {
            if (PlayerControl.instance != null && other.gameObject == PlayerControl.instance.gameObject)
            {
                if (canChangeTransform)
                {
                    CameraManager.instance.cameraControl.targetRotateY = targetRotateY;
                    CameraManager.instance.cameraControl.targetPosZ = targetPosZ;
                }
                if (canChangeEdge)
                {
                    if (leftTrans != null)
                    {
                        // This moves the shared marker transforms themselves, so the new edges
                        // stay in place after the player leaves; exit does not restore them.
                        SceneSetting.instance.cameraSetting.leftTrans.position = leftTrans.position;
                    }
                    if (rightTrans != null)
                    {
                        SceneSetting.instance.cameraSetting.rightTrans.position = rightTrans.position;
                    }
                }
            }
        }, () =>
            {
                return CameraManager.instance != null && SceneSetting.instance.cameraSetting != null;
            });
    }

    void OnTriggerExit(Collider other)
    {
        // Exit resets only the rotation and distance overrides, and only for zones with
        // canChangeTransform.
        if (other.gameObject == PlayerControl.instance.gameObject && this.canChangeTransform)
        {
            CameraManager.instance.cameraControl.targetRotateY = 0;
            CameraManager.instance.cameraControl.targetPosZ = 0;
        }
    }
}
