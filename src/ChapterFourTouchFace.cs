/*
 * Runs a scripted dialog scene with tweened eyes, a moving hand and a choice that sets the
 * confession branch. AsyncInit plays it in order: it hides the loading screen, then runs dialog
 * 500650, whose first selection decides the branch. It continues with dialog 500651, the hand's
 * exit, two more dialogs and a loading-screen transition that hides both chapter pages. StartSpeak
 * and StopSpeak react to specific line ids with tweens. Their only link to AsyncInit is
 * finishHandMove, which the line-602043 hand tween sets and AsyncInit waits on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Spine.Unity;
using TinyMessenger;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChapterFourTouchFace : MonoBehaviour
{
    public GameObject chapterOneZCY;
    public GameObject leftEyeObj;
    public GameObject rightEyeObj;
    public GameObject zhuYongPingHand;
    /// <summary>
    /// Only the transforms of these marker objects are used: their localPosition values serve as
    /// tween targets for the eyes.
    /// </summary>
    public GameObject leftEyePosObj;
    public GameObject rightEyePosObj;
    public GameObject leftEyePosObj2;
    public GameObject rightEyePosObj2;
    public GameObject leftEyeStopPosObj;
    public GameObject rightEyeStopPosObj;
    public GameObject leftEyeToLeftPosObj;
    public GameObject leftEyeToRightPosObj;
    public GameObject rightEyeToLeftPosObj;
    public GameObject rightEyeToRightPosObj;

    KeystrokeLayer layer;
    private bool finishHandMove = false;

    private PlotBranchInfoMidMsgInfo plotBranchInfoMidMsgInfo;

    private void OnEnable()
    {
        // This holds branch info shared through the game controller; AsyncInit writes the
        // confession choice into it.
        plotBranchInfoMidMsgInfo =
            (PlotBranchInfoMidMsgInfo)GameController.manager.midMsgInfoDict["plotBranch"];
        // The second lambda checks that a base UI layer is found for this transform; the first
        // caches that layer and disables exiting on it.
        this.DelayExecuteByMono(
            () =>
            {
                layer = KeystrokeManager.FindBaseUILayer(transform);
                QA.interfaceUIMan.SetExitState(false, layer);
            },
            () => KeystrokeManager.FindBaseUILayer(transform) != null
        );

        PlayerControl.instance.playerAnimControl.ChangePlayerSkin(PlayerSkin.Mourn);
    }

    private void Start()
    {
        AsyncInit();
        QA.dialogUI.startSpeakCallback += StartSpeak;
        QA.dialogUI.stopSpeakCallback += StopSpeak;
        StartCoroutine(Shake());
    }

    /// <summary>
    /// This loops forever, yoyoing the object's local position to a random point over one second
    /// each way. Integer Random.Range excludes the max, so x is 2 to 6 and y is 3 to 7, with z 0.
    /// </summary>
    IEnumerator Shake()
    {
        chapterOneZCY.transform
            .DOLocalMove(
                new Vector3(UnityEngine.Random.Range(2, 7), UnityEngine.Random.Range(3, 8)),
                1)
            .SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        yield return new WaitForSeconds(1);
    }

    IEnumerator ShakeTwo()
    {
        chapterOneZCY.transform.DOLocalMove(
                new Vector3(UnityEngine.Random.Range(2, 7), UnityEngine.Random.Range(3, 8)),
                1)
            .SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// This reacts to lines as they start: 602022 starts looping eye tweens, 602038 moves the eyes
    /// to their stop markers, 602043 moves the hand over five seconds and then sets the flag, and
    /// 602050 starts a second shake loop.
    /// </summary>
    private void StartSpeak(DialogContentInfo info)
    {
        if (info.id == 602022)
        {
            leftEyeObj.transform.DOLocalMove(leftEyePosObj.transform.localPosition, .1f).SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Yoyo);
            rightEyeObj.transform.DOLocalMove(rightEyePosObj.transform.localPosition, .1f).SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Yoyo);
            leftEyeObj.transform.DOLocalMove(leftEyePosObj2.transform.localPosition, .1f).SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Yoyo);
            rightEyeObj.transform.DOLocalMove(rightEyePosObj2.transform.localPosition, .1f).SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Yoyo);
        }

        if (info.id == 602038)
        {
            leftEyeObj.transform.DOLocalMove(leftEyeStopPosObj.transform.localPosition, .1f);
            rightEyeObj.transform.DOLocalMove(rightEyeStopPosObj.transform.localPosition, .1f);
        }
        
        if (info.id == 602043)
        {
            zhuYongPingHand.transform.DOLocalMove(new Vector3(-105, -190,0), 5f).OnComplete(()=>
            {
                finishHandMove = true;
            });
        }
        
        if (info.id == 602050)
        {
            StartCoroutine(ShakeTwo());
        }
    }

    async private void StopSpeak(DialogContentInfo info)
    {
        if (info.id == 602036)
        {
            leftEyeObj.transform.DOLocalMove(leftEyeStopPosObj.transform.localPosition, .3f).SetEase(Ease.Linear);
            rightEyeObj.transform.DOLocalMove(rightEyeStopPosObj.transform.localPosition, .3f).SetEase(Ease.Linear);
        }

        if (info.id == 602037)
        {
            leftEyeObj.transform.DOLocalMove(leftEyeToLeftPosObj.transform.localPosition, 2f).SetEase(Ease.Linear);
            await rightEyeObj.transform.DOLocalMove(rightEyeToLeftPosObj.transform.localPosition, 2f)
                .SetEase(Ease.Linear);

            await UniTask.Delay(TimeSpan.FromSeconds(.5f));
            
            leftEyeObj.transform.DOLocalMove(leftEyeStopPosObj.transform.localPosition, 1.5f).SetEase(Ease.Linear);
            rightEyeObj.transform.DOLocalMove(rightEyeStopPosObj.transform.localPosition, 1.5f).SetEase(Ease.Linear);
        }
    }

    private async void AsyncInit()
    {
        await GameController.manager.sceneLoadingUI.AsyncHide();

        GameController.manager.operatingTipsUI.SetShowState(false);

        await QA.dialogUI.AsyncShowDialog(500650);

        Debug.LogError(QA.plotBranchMan.info.isConfess);

        Debug.LogError(QA.dialogUI.selectionIdList[0]);

        // The first recorded selection decides the branch: any nonzero id means confess, while 0
        // means conceal, which also unlocks an achievement. An empty list would throw here.
        QA.plotBranchMan.info.isConfess = QA.dialogUI.selectionIdList[0] != 0;
        if (QA.plotBranchMan.info.isConfess)
        {
            Debug.LogError("坦白真相");
            plotBranchInfoMidMsgInfo.plotBranchInfo.isConfess = true;
        }
        else
        {
            plotBranchInfoMidMsgInfo.plotBranchInfo.isConfess = false;
            GameController.manager.steamAchi.UnlockAchievements("Mouth Shut");
            Debug.LogError("隐瞒事实");
        }

        Debug.LogError(QA.plotBranchMan.info.isConfess);

        await QA.dialogUI.AsyncShowDialog(500651);

        // This waits for the hand tween triggered during dialog 500651, then holds for two more
        // seconds.
        await UniTask.WaitUntil(() => finishHandMove);
        await UniTask.Delay(TimeSpan.FromSeconds(2));


        zhuYongPingHand.transform.DOLocalMove(new Vector3(-330f, -526f, 12f), 3f);
        // Only the rotation is awaited; the 1.5-second fade and deactivation start in its
        // OnComplete, so the next dialog can begin while the hand fades.
        await zhuYongPingHand.transform.DORotate(new Vector3(0f, 0f, 20f), 3f).OnComplete(() =>
        {
            ((Image)zhuYongPingHand.transform.GetComponent<Image>()).DOColor(new Color(1, 1, 1, 0), 1.5f)
                .OnComplete(() => zhuYongPingHand.transform.gameObject.SetActiveFast(false));
        });


        await QA.dialogUI.AsyncShowDialog(500652);
        await QA.dialogUI.AsyncShowDialog(500657);

        await UniTask.Delay(TimeSpan.FromSeconds(2));

        // The loading screen covers the page swap and is hidden again after 1.6 seconds.
        await GameController.manager.sceneLoadingUI.AsyncShow();

        QA.interfaceUIMan.HidePage("ChapterFourZCY");
        QA.interfaceUIMan.HidePage("ChapterFourZYP");
        PlayerControl.instance.playerAnimControl.ChangePlayerSkin(PlayerSkin.Mourn);
        GameController.manager.storyUI.Hide();
        await UniTask.Delay(TimeSpan.FromSeconds(1.6f));

        await GameController.manager.sceneLoadingUI.AsyncHide();
    }

    private void OnDisable()
    {
        QA.dialogUI.startSpeakCallback -= StartSpeak;
        QA.dialogUI.stopSpeakCallback -= StopSpeak;
    }
}
