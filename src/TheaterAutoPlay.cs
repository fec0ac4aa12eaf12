/*
 * Plays a fixed, non-interactive theater cutscene with a door and two Spine actors. OnEnable
 * blocks exiting for the UI layer that holds this object. Start launches AutoPlayShow, which runs
 * tweens, sounds, dialogs and animations strictly in order through awaits and fixed delays. It
 * ends by adding task 300454, re-allowing exit, hiding the "ChapterFourTheater2" page and firing
 * event "O2_1".
 */
using System;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

using static Util;
using DG.Tweening;
using InControl;
using Spine.Unity;
using Cysharp.Threading.Tasks;

public class TheaterAutoPlay : MonoBehaviour
{
    public TheaterSpineAtoPlay zypSpine;
    public TheaterSpineAtoPlay zdsSpine;

    public Transform doorTransform;

    private KeystrokeLayer layer;

    private void OnEnable()
    {
        // The second delegate checks that FindBaseUILayer finds a layer, so the first delegate has
        // a found layer to store and pass to SetExitState(false, ...).
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            QA.interfaceUIMan.SetExitState(false, layer);
        }, () =>
        {
            return KeystrokeManager.FindBaseUILayer(transform) != null;
        });
    }

    private void Start()
    {
        // Not awaited, so Start returns at once and the operating tips are hidden while the
        // cutscene is still running.
        AutoPlayShow();
        GameController.manager.operatingTipsUI.SetShowState(false);
    }

    async UniTask AutoPlayShow()
    {
        // The door turns to -80 degrees on Y over 0.5 s, and its sound starts in OnComplete, when
        // the door is fully open.
        await this.doorTransform.DOLocalRotate(new Vector3(0, -80, 0), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            Debug.LogError("kaimen");
            SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/zuihoukaimen", false, 1, 0.0f);
        });

        await UniTask.Delay(TimeSpan.FromSeconds(0.38f));

        await QA.dialogUI.AsyncShowDialog(500645);

        // This move takes 3 s and is not awaited; the flip 1.5 s later and the 4 s wait below let
        // both finish before dialog 500646.
        this.zdsSpine.MoveToPos(this.zypSpine.transform.localPosition + new Vector3(100, 0, 0), 3f, Ease.Linear);
        
        Util.DelayExecuteWithSecondsRealtime(1.5f, () =>
        {
            this.zypSpine.ChangeDirection(1, 0.2f);
        });
        
        await UniTask.Delay(TimeSpan.FromSeconds(4));

        await QA.dialogUI.AsyncShowDialog(500646);

        // World-space DOMove puts zypSpine onto zdsSpine, which moves 80 units along local X over
        // the same 0.1 s, and SetAsLastSibling draws zypSpine on top.
        this.zypSpine.transform.DOMove(this.zdsSpine.transform.position, 0.1f).SetEase(Ease.Linear);
        this.zypSpine.transform.SetAsLastSibling();
        this.zypSpine.PlayAnimation("doll-dadou", false);
        this.zdsSpine.transform.DOLocalMove(this.zdsSpine.transform.localPosition + new Vector3(80, 0, 0), 0.1f).SetEase(Ease.Linear);
        this.zdsSpine.PlayAnimation("doll-dadou", false);

        // Gives the two 0.1 s tweens time to end before the sound.
        await UniTask.Delay(TimeSpan.FromSeconds(0.15f));
        
        SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/cisha as", false, 1, 0.0f); 

        await UniTask.Delay(TimeSpan.FromSeconds(5.333f));

        SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/daodi", false, 1, 0.0f); 

        await QA.dialogUI.AsyncShowDialog(500647);
        
        this.zypSpine.PlayAnimation("doll-shuohua", false);

        await QA.dialogUI.AsyncShowDialog(500648);

        QA.taskMan.AddTaskId(300454);
        // Undoes the SetExitState(false, layer) call made in OnEnable.
        QA.interfaceUIMan.SetExitState(true, null);
        QA.interfaceUIMan.HidePage("ChapterFourTheater2");
        QA.eventTriggerCtrl.HandleEventWithId("O2_1");
    }
}
