/*
 * Plays a looping, cancellable demonstration animation: the right button pulses, the turntable
 * turns, the left button pulses twice, the turntable turns back, a slide fades in, a hand sprite
 * moves to a target and swaps images, and the switch and light objects turn on. OnEnable records
 * the hand's position, creates a fresh token source and resets the visuals, then starts Guide.
 * Each Guide pass sets guideFinish, resets, and starts itself again, so it repeats until OnDisable
 * cancels the shared token. Cancellation surfaces as an exception inside Guide, which is caught
 * and logged.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class ProjectorSeconGuide : MonoBehaviour
{
    /// <summary>
    /// Awake keeps the first component assigned here; any later one destroys itself.
    /// </summary>
    public static ProjectorSeconGuide instance;
    /// <summary>
    /// Cleared on each enable and set after the first full pass; later loops leave it true.
    /// </summary>
    public bool guideFinish = false;
    public GameObject switchON;
    public GameObject lightON;
    public GameObject turntable;
    public GameObject rightrb;
    public GameObject leftlb;
    public Image slide;
    public GameObject hand;
    public Image turntableSlideLFS;

    public System.Collections.Generic.List<GameObject> consoleTips;

    /// <summary>
    /// Captured on every enable; Reset moves the hand back here before each pass.
    /// </summary>
    Vector3 handStartPos;

    /// <summary>
    /// Created in OnEnable and cancelled and disposed in OnDisable; every delay and awaited tween
    /// in Guide and Reset uses its token.
    /// </summary>
    CancellationTokenSource cts;

    void Awake() {
        if (instance != null) {
            Destroy(this);
        }
        else {
            instance = this;
        }
    }

    private async void OnEnable()
    {
        foreach (var item in consoleTips)
        {
            // The tips are shown only in Console operating mode.
            item.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console);
        }
        guideFinish = false;
        // Read before Reset, because Reset writes the hand position from this value.
        handStartPos = hand.transform.position;
        cts = new CancellationTokenSource();
        await Reset();
        // Not awaited; Guide keeps restarting itself.
        Guide();
    }

    private void OnDisable()
    {
        // Pending delays and tweens throw on cancellation, ending the Guide loop through its
        // catch.
        cts.Cancel();
        cts.Dispose();
    }
    async UniTask Guide()
    {
        try
        {
            await UniTask.Delay(TimeSpan.FromSeconds(0.5), false, PlayerLoopTiming.Update, cts.Token);
            // The negative x keeps the right button mirrored while it pulses between scale 1 and
            // 0.7.
            await rightrb.transform.DOScale(new Vector3(-1, 1, 1), 0.2f).WithCancellation(cts.Token);
            await rightrb.transform.DOScale(new Vector3(-0.7f, 0.7f, 0.7f), 0.2f).WithCancellation(cts.Token);
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/Mechanical rotation03");
            // Targets are absolute local angles: 0 to -72 here, then -72 to 72 below.
            await turntable.transform.DOLocalRotate(new Vector3(0f, 0f, -72f), 0.5f).WithCancellation(cts.Token);
            SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 1/Mechanical rotation03");
            await leftlb.transform.DOScale(new Vector3(1, 1, 1), 0.2f).WithCancellation(cts.Token);
            await leftlb.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.2f).WithCancellation(cts.Token);
            await leftlb.transform.DOScale(new Vector3(1, 1, 1), 0.2f).WithCancellation(cts.Token);
            await leftlb.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.2f).WithCancellation(cts.Token);
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/Mechanical rotation03");
            await turntable.transform.DOLocalRotate(new Vector3(0f, 0f, 72f), 0.7f).WithCancellation(cts.Token);
            SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 1/Mechanical rotation03");
            await slide.DOFade(1, 0.7f).WithCancellation(cts.Token);

            await UniTask.NextFrame(cts.Token);
            hand.transform.GetChild(0).gameObject.SetActiveFast(true);
            // Needs an object named HandTargetPos in the scene; it is looked up on every pass.
            await hand.transform.DOMove(GameObject.Find("HandTargetPos").transform.position, 0.6f).WithCancellation(cts.Token);
            // Not awaited, so this fade-out runs alongside child 1's fade-in as a crossfade.
            hand.transform.GetChild(0).gameObject.GetComponent<Image>().DOFade(0, 0.5f);
            hand.transform.GetChild(1).gameObject.SetActiveFast(true);
            await hand.transform.GetChild(1).gameObject.GetComponent<Image>().DOFade(1, 0.5f);
            hand.SetActiveFast(false);

            SoundManager.instance.PlayEffect("Music/0 Prologue/Tape Start");
            switchON.SetActiveFast(true);
            lightON.SetActiveFast(true);
            await UniTask.Delay(TimeSpan.FromSeconds(1f), false, PlayerLoopTiming.Update, cts.Token);
            // Holds the finished state for one second, then starts the next pass from rest.
            guideFinish = true;
            await Reset();
            Guide();
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }
    async UniTask Reset()
    {
        // Zero-duration tweens apply their end values at once.
        turntableSlideLFS.DOFade(1, 0f).WithCancellation(cts.Token);
        await turntable.transform.DOLocalRotate(Vector3.zero, 0f).WithCancellation(cts.Token);
        await slide.DOFade(0, 0f).WithCancellation(cts.Token);
        switchON.SetActiveFast(false);
        lightON.SetActiveFast(false);
        
        // Child 1 is left transparent and hidden, child 0 opaque and hidden, ready for the next
        // pass.
        await hand.transform.GetChild(1).gameObject.GetComponent<Image>().DOFade(0, 0f);
        hand.transform.GetChild(1).gameObject.SetActiveFast(false);
        await hand.transform.GetChild(0).gameObject.GetComponent<Image>().DOFade(1, 0f);
        hand.transform.GetChild(0).gameObject.SetActiveFast(false);

        hand.SetActiveFast(true);
        hand.transform.position = handStartPos;
    }
}
