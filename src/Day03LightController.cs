/*
 * Keeps a light off, by setting its range to 0, or on. While it is on and isFlick is set, it eases
 * the intensity toward alternating high and low targets. A default-off light stays off until task
 * lightOnTaskId exists, checked at start or through a finish-task message. The named player object
 * leaving the trigger turns any of these lights off.
 */
using UnityEngine;

/*
    2帧场景，3频空间
    任务1.3：找指南针，2云空间，冰雪女王
    指南针 + 灯光闪烁控制
*/
public class Day03LightController : MonoBehaviour
{
    // 光源开启的任务Id
    public int lightOnTaskId = -1;
    // 灯光是否默认关闭
    public bool isDefaultOff;
    // 是否闪烁
    public bool isFlick;
    // 闪烁频率
    public float turnSpeed;
    // 灯光低于光亮偏移值
    public float lowIntensityOff;
    // 自身光源
    private Light mLight;
    // 高光亮
    private float highIntensity;
    // 低光亮
    private float lowIntensity;
    // 切换光亮
    private float targetIntensity;
    // 光源默认距离
    private float defaultRange;
    /// <summary>
    /// Blocks the flicker update while off.
    /// </summary>
    private bool isLightOff;
    // 订阅消息 灯光开始执行 和关闭指令
    private TinyMessenger.TinyMessageSubscriptionToken token;

    private void Start()
    {
        // 获自身灯光
        mLight = GetComponent<Light>();
        // 获取灯光默认范围
        defaultRange = mLight.range;
        // 默认开启时自身灯光亮度
        highIntensity = mLight.intensity;
        // 灯光低于光亮默认值
        lowIntensity = highIntensity - lowIntensityOff;
        // 切换亮度默认值
        targetIntensity = highIntensity;
        // 灯光默认关闭 且 开启任务未完成
        if (isDefaultOff && !QA.taskMan.HasTaskId(lightOnTaskId))
        {
            isLightOff = true;
            // 将器半径设置为0 关闭
            mLight.range = 0f;
        }

        // 订阅任务完成消息
        token = QA.msgHub.Subscribe<FinishTaskMessage>(m =>
        {
            // Only default-off lights react to the message; nothing else restores the range after
            // a trigger exit.
            if (isDefaultOff && m.id == lightOnTaskId)
            {
                isLightOff = false;
                mLight.range = defaultRange;
            }
        });
    }

    // 玩家移动到范围外进行关闭
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "WangyaoPlayerControl(Clone)")
        {
            isLightOff = true;
            mLight.range = 0f;
        }
    }

    // 闪烁方法
    private void Update()
    {
        // Recomputed each frame so a changed lowIntensityOff applies live. Example: with high 3
        // and offset 1, the light eases toward 3, switches target to 2 once within 0.05, and back
        // again. Without that threshold, Lerp would only approach the target and never trigger the
        // switch.
        lowIntensity = highIntensity - lowIntensityOff;
        // 灯光开启 且闪烁有值
        if (!isLightOff && isFlick)
        {
            // 设置切换光亮程度，自身光源光亮值 光亮值 当前帧距离上一帧的时间
            mLight.intensity = Mathf.Lerp(mLight.intensity, targetIntensity, Time.deltaTime * turnSpeed);
            // 光线切换周期
            if (Mathf.Abs(targetIntensity - mLight.intensity) <= 0.05f)
            {
                // 切换光源高低
                targetIntensity = targetIntensity == highIntensity ? lowIntensity : highIntensity;
            }
        }
    }

    // 移除订阅消息
    private void OnDestroy()
    {
        // Guards against Start never having run.
        if (token != null)
        {
            QA.msgHub.Unsubscribe(token);
        }
    }
}
