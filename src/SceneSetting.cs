/*
 * Holds per-scene scale, camera height and camera settings, reached through a static instance kept
 * by the first copy.
 */
using UnityEngine;

/// <summary>
/// 场景设置
/// </summary>
public class SceneSetting : MonoBehaviour
{
    public static SceneSetting instance;

    // 缩放
    public float originScale = 0.7f;

    // 相机位置
    public float cameraTargetPosY = 10;

    public CameraSetting cameraSetting;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // Later copies destroy their whole GameObject, not only this component.
            Destroy(gameObject);
        }
    }
}
