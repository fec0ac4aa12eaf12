/*
 * Plays a timed moonlit boat interlude: it rocks one object, drifts the moon, moonshine, clouds
 * and background toward targets, and then loads the next scene. The skip can be triggered at most
 * once through the Finish guard. A controller hold on Action1 or a five-second mouse hold can skip
 * it once 20 seconds have passed. Otherwise the background tween reaching its target ends it.
 * OnEnable hides the exit and operating tips, and OnDisable restores both. The Update handler
 * drives the exit image fill from whichever hold is in progress.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using InControl;
using Spine.Unity;
using Cysharp.Threading.Tasks;

public class LittleWhiteBoatInterlude : MonoBehaviour
{
    public Transform target;
    public GameObject moonshine;
    public Transform moonshineTarget;
    public Transform moonTarget;
    public Transform moonTarget2;
    public GameObject zcy;
    public GameObject moonObj;
    public GameObject bgObj;
    public GameObject otherObj;
    public GameObject other2Obj;
    public GameObject cloudObj;
    public Image exitImage;

    private float pressTimer;
    private bool canExit;
    private bool finish;
    private KeystrokeLayer layer;
    /// <summary>
    /// The layer lookup is deferred until the condition finds a base UI layer, so registration
    /// waits for that layer to exist. The two-second Action1 hold is registered but disabled, and
    /// Start enables it 20 seconds later.
    /// </summary>
    private void OnEnable()
    {
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(this.transform);
            layer.RegisterHandlePress(InputControlType.Action1, 2f, (_) =>
            {
                Finish();
            });
            layer.SetHandleEnableState(InputControlType.Action1, false);

            QA.interfaceUIMan.SetExitState(false, layer);
        }, ()=>KeystrokeManager.FindBaseUILayer(this.transform) != null);
        GameController.manager.operatingTipsUI.SetShowState(false);

        PlayeRockAnim();
        canExit = false;
    }

    /// <summary>
    /// Timeline from Start: at 3 s the moon moves for 10 s, then moves for another 45 s together
    /// with the moonshine. The background runs from 3 s to 48 s, and at 20 s skipping becomes
    /// possible.
    /// </summary>
    private async void Start()
    {
        Util.DelayExecuteWithSecond(20f, () =>
        {
            layer.SetHandleEnableState(InputControlType.Action1, true);
            canExit = true;
        });

        await UniTask.Delay(TimeSpan.FromSeconds(3));

        moonObj.transform.DOMove(moonTarget.position, 10f).SetEase(Ease.Linear).OnComplete(() => 
        {
            moonObj.transform.DOMove(moonTarget2.position, 45f).SetEase(Ease.Linear);
            moonshine.transform.DOMove(moonshineTarget.position, 45f).SetEase(Ease.Linear);
        });
        moonObj.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 10f).SetEase(Ease.Linear);
        otherObj.transform.DOMove(target.position, 45f).SetEase(Ease.Linear);
        other2Obj.transform.DOMove(target.position, 45f).SetEase(Ease.Linear);
        cloudObj.transform.DOMove(target.position, 90f).SetEase(Ease.Linear);

        // The fade starts at 42 s and lasts 3 s, so the music is silent at 45 s, three seconds
        // before the background tween completes at 48 s.
        Util.DelayExecuteWithSecond(42f, () =>
        {
            SoundManager.instance.ChangeMusicVolume(0f, 3f, null);
        });
        // Awaiting the background tween makes its completion the natural end of the interlude.
        await bgObj.transform.DOMove(target.position, 45f).SetEase(Ease.Linear);
        Finish();
    }

    private async void Finish()
    {
        // Finish can be reached from the controller hold, the mouse hold and the tween's end, so
        // the flag keeps the scene load from running twice.
        if (finish)
        {
            return;
        }
        finish = true;
        await GameController.manager.sceneLoadingUI.AsyncShow(0.5f);
        QA.interfaceUIMan.HideAllPage();
        SoundManager.instance.StopAllEffect();
        SoundManager.instance.UnRegisterAllLoopEffect();

        GameController.manager.envInfo.curChapter = 100003;
        GameController.manager.envInfo.curSection = 200011;
        QA.sceneLoadMan.WaitForLoadScene("", "208", -1, false);
        GameController.manager.steamAchi.UnlockAchievements("Spring Rhapsody");
    }

    private void OnDisable()
    {
        GameController.manager.operatingTipsUI.SetShowState(true);
        QA.interfaceUIMan.SetExitState(true, layer);
    }

    /// <summary>
    /// Rocks the object about its Z axis through 2°, 0°, -2° and back to 0°, at 1.2 s per step,
    /// giving a 4.8 s cycle. SetLoops(-1) repeats the cycle indefinitely.
    /// </summary>
    private void PlayeRockAnim()
    {
        Tween tweenOne = DOTween.To(() => zcy.transform.localRotation, x => zcy.transform.localRotation = x, new Vector3(0, 0, 2), 1.2f);
        Tween tweenTwo = DOTween.To(() => zcy.transform.localRotation, x => zcy.transform.localRotation = x, new Vector3(0, 0, 0), 1.2f);
        Tween tweenThr = DOTween.To(() => zcy.transform.localRotation, x => zcy.transform.localRotation = x, new Vector3(0, 0, -2), 1.2f);
        Tween tweenFour = DOTween.To(() => zcy.transform.localRotation, x => zcy.transform.localRotation = x, new Vector3(0, 0, 0), 1.2f);
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(tweenOne);
        mySequence.Append(tweenTwo);
        mySequence.Append(tweenThr);
        mySequence.Append(tweenFour);
        mySequence.SetLoops(-1);
    }

    /// <summary>
    /// Until skipping is allowed, or after Finish, nothing here runs, so the fill amount stays
    /// unchanged.
    /// </summary>
    private void Update()
    {
        if (finish || !canExit)
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            // The timer builds up only while the left button stays held and drops back to zero on
            // release. Finish therefore requires an unbroken hold of more than five seconds.
            pressTimer += Time.deltaTime;
            if (pressTimer > 5f)
            {
                Finish();
            }
        }
        else
        {
            pressTimer = 0f;
        }

        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            // A press time of zero means no Action1 press is in progress. Otherwise the fill
            // reflects the time elapsed since that press, over five seconds.
            var time = layer.GetHandlePressClickTime(InputControlType.Action1);
            if (!Mathf.Approximately(time, 0f))
            {
                exitImage.fillAmount = (Time.realtimeSinceStartup - time) / 5f;
            }
            else
            {
                exitImage.fillAmount = 0f;
            }
        }
        else
        {
            // Example: after 2.5 s of mouse hold, the fill is 2.5 / 5 = 0.5.
            exitImage.fillAmount = pressTimer / 5f;
        }
    }
}
