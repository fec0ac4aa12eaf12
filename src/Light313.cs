/*
 * Once game data has finished loading, the light listens for completion of task 300431 and then
 * starts a loop. Depending on isRotation, the loop either sweeps the light's yaw back and forth or
 * pulses its intensity. The loop runs until the component is disabled. In rotation mode, Update
 * reports lit and unlit phases through lightCallback. OnDestroy removes the subscription.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;

public class Light313 : MonoBehaviour
{
    /// <summary>
    /// range[0] is the low intensity and range[1] the high one; the loop ends at range[1].
    /// </summary>
    public float[] range = new float[2];

    public float AngleRange = 60.0f;

    public float durationLight = 2.0f;

    public float durationDark = 1.0f;

    public bool isRotation;

    /// <summary>
    /// Called with true when yaw falls below 12 degrees and with false when it rises above 89.
    /// </summary>
    public Util.BoolParamFunction lightCallback;

    private Light light;
    private bool isTwinkling;
    private TinyMessenger.TinyMessageSubscriptionToken token;
    private bool isLight;

    void Awake()
    {
        light = GetComponent<Light>();
    }

    public void StartRotate() {
        isTwinkling = true;
        Twinkle();
    }

    async void Start() {
        // The subscription waits until GameController.manager exists and reports initDataFinish.
        await UniTask.WaitUntil(() => GameController.manager != null && GameController.manager.initDataFinish);
        token = QA.msgHub.Subscribe<FinishTaskMessage>(m =>
        {
            if (m.id == 300431)
            {
                isTwinkling = true;
                Twinkle();
            }
        });
    }

    void OnDisable() {
        isTwinkling = false;
    }

    void OnDestroy() {
        QA.msgHub.Unsubscribe(token);
    }

    private async void Twinkle()
    {
        float eulerAngle = light.transform.eulerAngles.y;
        // The dark part of a cycle covers angle + angle + 180 degrees and shares durationDark. For
        // example, with AngleRange 60 and durationDark 1, angle is 60 and unitTime is 1/300 s. The
        // approach and exit each take 0.2 s, and the 180-degree return takes 0.6 s.
        float angle = (180.0f - AngleRange) / 2.0f;
        float unitTime = durationDark / (180.0f + 2.0f * angle);
        if (isRotation)
        {
            light.transform.eulerAngles = new Vector3(light.transform.eulerAngles.x, eulerAngle - 90.0f, light.transform.eulerAngles.z);
        }
        else
        {
            light.intensity = range[0];
        }
        // isTwinkling is only checked between cycles, so after OnDisable the current cycle
        // finishes before the loop stops.
        while (isTwinkling)
        {
            if (isRotation)
            {
                try
                {
                    await light.transform.DORotate(new Vector3(light.transform.eulerAngles.x, eulerAngle - 90.0f + angle, light.transform.eulerAngles.z), angle * unitTime).SetEase(Ease.Linear);
                    await light.transform.DORotate(new Vector3(light.transform.eulerAngles.x, eulerAngle - 90.0f + angle + AngleRange, light.transform.eulerAngles.z), durationLight).SetEase(Ease.Linear);
                    await light.transform.DORotate(new Vector3(light.transform.eulerAngles.x, eulerAngle + 90.0f, light.transform.eulerAngles.z), angle * unitTime).SetEase(Ease.Linear);
                    await light.transform.DORotate(new Vector3(light.transform.eulerAngles.x, eulerAngle - 91.0f, light.transform.eulerAngles.z), 180.0f * unitTime).SetEase(Ease.Linear);
                    light.transform.eulerAngles = new Vector3(light.transform.eulerAngles.x, eulerAngle - 90.0f, light.transform.eulerAngles.z);
                }
                catch
                {
                    // If awaiting any tween throws, the loop ends, so the restore steps below
                    // still run.
                    break;
                }
            }
            else
            {
                await light.DOIntensity(range[1], durationLight / 2.0f).GetAwaiter();
                await light.DOIntensity(range[0], durationLight / 2.0f).GetAwaiter();
                await UniTask.Delay(System.TimeSpan.FromSeconds(durationDark));
            }
        }
        // After stopping, the light is left at full intensity and, in rotation mode, at its
        // starting yaw.
        light.intensity = range[1];
        if (isRotation)
        {
            light.transform.eulerAngles = new Vector3(light.transform.eulerAngles.x, eulerAngle, light.transform.eulerAngles.z);
        }
    }

    void Update()
    {
        if (isRotation && lightCallback != null)
        {
            // eulerAngles.y is reported in 0 to 360. isLight makes each threshold crossing fire
            // the callback only once. Because isLight starts false, the first frame below 12
            // reports true.
            if (light.transform.eulerAngles.y > 89.0f && isLight)
            {
                isLight = false;
                lightCallback(isLight);
            }

            if (light.transform.eulerAngles.y < 12.0f && !isLight)
            {
                isLight = true;
                lightCallback(isLight);
            }
        }
    }
}
