/*
 * Runs a timed eye-and-watch puzzle. After two chained dialog tips, the pupil plays an intro, the
 * eyelids close, and one watch hand with its gear spins until the player stops it with the crown.
 * While a hand spins, ValidateEyeOpen runs on every tween update and opens the lids only when that
 * hand lies within 15 degrees of a random target angle chosen in OnEnable. Poking the opened eye
 * (button or Action1) moves index from stage 0 to stage 1, which uses the second hand and gear
 * with a faster turn. The stage-1 poke cracks the glass, ramps the pupil glow and closes the page,
 * and Skip ends everything early through a confirm dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using InControl;
using DG.Tweening;
using UnityEngine.Events;

public class EyeWatchGame: MonoBehaviour {
    public Transform eyeGroupTransform;
    public Transform pupilTransform;
    private Image pupilImage;
    public Material eyeMaterial;
    public Image maskImage;

    public Button crownButton;
    public Button eyeButton;

    public List<Image> eyelids;
    public List<Transform> gearTransforms;
    public List<Transform> handTransforms;
    private float[] nearSixAngle = new float[] { 189.48f, 36.85f }; //HACK在接近六點時（先慢後快轉的兩個階段） 鍵盤輸入當下四個關位置的角度（四捨五入一位）
    /// <summary>
    /// Entry 0 is the crown's local X while the hands turn, and entry 1 is where it rests when
    /// stopped; StartRotate and StopRotate move it between the two.
    /// </summary>
    private float[] crownPos = new float[] { 782f, 864f };//皇冠位置
    private float[] perTime = new float[] { 4f, 1.5f };//转一圈需要的时间

    public List<GameObject> glassList;
    public Image ACenterImage;
    public Image ACrownImage;

    public Button skipButton;



    /// <summary>
    /// One target angle per stage, each a whole hour on the dial: Random.Range(0,12) yields 0 to
    /// 11, so the values run 0, 30, up to 330.
    /// </summary>
    private int[] hourAngles;
    /// <summary>
    /// Current stage, 0 or 1; it selects the hand, gear, turn time and target angle used by
    /// StartRotate and ValidateEyeOpen.
    /// </summary>
    private int index;
    private bool isEyeOpen;
    private bool isRotating;
    /// <summary>
    /// Counts refused pokes so that later refusals show a different tip.
    /// </summary>
    private int showTipCount;

    /// <summary>
    /// Kept so StopRotate can kill the endless rotation tweens.
    /// </summary>
    private Tweener handTweener;
    private Tweener gearTweener;
    /// <summary>
    /// Stored so Skip can kill the glow ramp together with its completion callbacks.
    /// </summary>
    private Sequence glowSequence;

    private bool isPlayingClickAnimation;

    public int animationLv; //HACK 用于决策当前派遣的眨眼和眼球动画 1到5, 1的动画最弱 5的动画最强 配合大眼盯动画的2到4阶段的人格分支选择（2-3（贪婪实验组1导致，4（贪婪实验组2）减弱动画）

    private KeystrokeLayer layer;

    void OnEnable() {
        skipButton.gameObject.SetActiveFast(false);
        QA.interfaceUIMan.SetExitState(false, null);

        GameController.manager.operatingTipsUI.SetShowState(false);

        crownButton.interactable = false;
        eyeButton.interactable = false;

        pupilImage=pupilTransform.GetComponent<Image>();
        // Zero-duration tweens here and below snap the glow, mask alpha and eye scale to their
        // start values at once.
        pupilImage.material.DOFloat(0, "_Glow", 0f);

        hourAngles=new int[]{
            Random.Range(0,12)*30,
            Random.Range(0,12)*30
        };
        maskImage.DOFade(0f, 0f);
        animationLv = 0;
        index = 0;
        isEyeOpen = false;
        isPlayingClickAnimation = false;
        eyeGroupTransform.DOScale(0.8f, 0f);
        // Puts the hands in the fixed nearSixAngle pose before any rotation starts.
        HandStop(0);

        // Listeners are cleared and added again in OnEnable, so one click runs ClickCrown once.
        crownButton.onClick.RemoveAllListeners();
        eyeButton.onClick.RemoveAllListeners();
        crownButton.onClick.AddListener(() => {
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/bacbguan", false, 1f, 0f, null);
            ClickCrown();
        });
        eyeButton.onClick.AddListener(() => {
            ClickEye();
        });

        // The second tip shows only after the first closes, and only after that do the skip
        // button, the open lids and the delayed StartAnimation follow.
        QA.dialogUI.ShowTip("100002_common_345", () => {
            QA.dialogUI.ShowTip("100002_dialog_401", () => {
                skipButton.gameObject.SetActiveFast(true);
                ShowEyelid(false);
                Invoke("StartAnimation", 1.5f);
            });
        });

        //HACK 遥杆对于眼睛的控制
        Util.DelayExecute(() => {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            // Action1 mirrors both buttons: while a hand spins it stops it like the crown,
            // otherwise it pokes the eye.
            layer.RegisterHandle(InputControlType.Action1, null, (inputControl) => {
                if (isRotating) {
                    StopRotate();
                    return;
                }
                ClickEye();
            });
        },
            () => {//HACK 等待keystroke的ui层加载完成
                return KeystrokeManager.FindBaseUILayer(transform) != null;
            });

    }

	private void ClickEye()//HACK 眼睛动
    {
        // A poke counts only when the lids are open and the hand is stopped. Example: showTipCount
        // values 0, 1 and 2 show the first tip key, and 3 or more show the second.
        if (!isEyeOpen || isRotating) {
            QA.dialogUI.ShowTip(showTipCount > 2 ? "100002_common_347" : "100002_common_346", null);
            showTipCount++;
            return;
        }
        // Blocks a second poke until the first animation ends; only the index 0 branch and
        // OnEnable clear the flag.
        if (isPlayingClickAnimation) {
            return;
        }
        isPlayingClickAnimation = true;

        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/yqppphuai", false, 1f, 0f, null);
        GameController.manager.cameraEffect.PlayDoubleImage(1f, -0.02f, -0.0137f, -0.02f, RalnoVik.CameraType.UI_CAMERA);
        eyeGroupTransform.transform.DOShakePosition(1f, new Vector3(3f, 3f, 0f), 10, 90f, false, true);
        crownButton.interactable = false;

        // Cancels the pending auto-restart from StopRotate; the coroutine was started by name, so
        // it has to be stopped by name.
        StopCoroutine("ShowClickTip");

        // The first poke closes the eye, moves to stage 1 and restarts rotation through
        // crownButton.onClick. That call also plays the crown sound.
        if (index == 0) {
            // Uses real seconds, so the double image is removed after 2 seconds regardless of
            // timeScale.
            Util.DelayExecuteWithSecondsRealtime(2.0f, () => {
                GameController.manager.cameraEffect.RemoveDoubleImage(RalnoVik.CameraType.UI_CAMERA);
            });
            EyeMove(2.5f, true, () => {
                ShowEyelid(true);
                Util.DelayExecuteWithSecondsRealtime(0.5f, () => {
                    isEyeOpen = false;
                    isPlayingClickAnimation = false;
                    crownButton.interactable = true;
                    eyeButton.interactable = true;

                    // The increment must come before the Invoke, so that ClickCrown finds
                    // isRotating false and starts the second hand and gear with the 1.5-second
                    // turn.
                    index++;
                    crownButton.onClick.Invoke();
                });
            });
        }
        else {
            EyeMove(2f, false, () => {
                GameController.manager.cameraEffect.RemoveDoubleImage(RalnoVik.CameraType.UI_CAMERA);
                eyeButton.interactable = true;
                crownButton.interactable = true;
            });
            SoundManager.instance.PlayEffect("Music/6 FootStep/1 ChapterOne/ZCHfootstepshome1/ZCHfootstepshome", false, 0.5f, 0f, null);

            // Two growing shakes swap the glass from stage 0 to 1 after the first and from 1 to 2
            // after the second, with a half-second gap; glassList needs at least three entries.
            Sequence sequence = DOTween.Sequence();

            sequence.Append(eyeGroupTransform.transform.DOShakePosition(1f, new Vector3(8f, 8f, 0f), 10, 90f, false, true).OnComplete(() => {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/yqpsui", false, 1f, 0f, null);
                glassList[0].SetActiveFast(false);
                glassList[1].SetActiveFast(true);
            }));
            sequence.AppendInterval(0.5f);
            sequence.Append(eyeGroupTransform.transform.DOShakePosition(2f, new Vector3(15f, 15f, 0f), 10, 90f, false, true).OnComplete(() => {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/yqppphuai2", false, 1f, 0f, null);
                glassList[1].SetActiveFast(false);
                glassList[2].SetActiveFast(true);
            }));
            sequence.Play();

            // Six 0.1-second flickers, then a 2-second ramp to 1.4. Its end adds the task and
            // fades the pupil over 3 seconds, and only after that fade does it close the page and
            // raise F45.
            Sequence sequenceGlow = DOTween.Sequence();
            glowSequence = sequenceGlow;
            sequenceGlow.Append(pupilImage.material.DOFloat(0.3f, "_Glow", 0.1f));
            sequenceGlow.Append(pupilImage.material.DOFloat(0.1f, "_Glow", 0.1f));
            sequenceGlow.Append(pupilImage.material.DOFloat(0.5f, "_Glow", 0.1f));
            sequenceGlow.Append(pupilImage.material.DOFloat(0.3f, "_Glow", 0.1f));
            sequenceGlow.Append(pupilImage.material.DOFloat(0.8f, "_Glow", 0.1f));
            sequenceGlow.Append(pupilImage.material.DOFloat(0.5f, "_Glow", 0.1f));
            sequenceGlow.Append(pupilImage.material.DOFloat(1.4f, "_Glow", 2f).OnComplete(() => {
                
                QA.taskMan.AddTaskId(300255);
                pupilImage.DOFade(0f, 3f).SetEase(Ease.Linear).OnComplete(()=> {

                    QA.interfaceUIMan.SetExitState(true, null);
                    GameController.manager.interfaceUIManager.HidePage("ChapterOneWatchEyeGame", null, false);
                    QA.eventTriggerCtrl.HandleEventWithId("F45");
                });
            }));
            sequenceGlow.Play();

        }
    }

    /// <summary>
    /// Builds a jitter: each step moves the pupil to a random offset within ±8 (small) or ±15 in
    /// 0.02 s, then holds for 0.02 s, adding steps until their time reaches animationTime. For 2.5
    /// s that is about 63 steps. A final 0.05 s move recentres the pupil and fires callback, which
    /// must not be null.
    /// </summary>
    private void EyeMove(float animationTime, bool isSmall, UnityEngine.Events.UnityAction callback)//HACK 眼睛发热下蹲的动作，播放两遍，一长一短
    {
        Sequence sequence=DOTween.Sequence();
        var value = isSmall ? 8 : 15;
        var timeCounter = 0f;
        while (timeCounter < animationTime) {
            var targetPosX = Random.Range(-1f * value, value);
            var targetPosY = Random.Range(-1f * value, value);
            var aTime = 0.02f;
            var dTime = 0.02f;
            sequence.Append(pupilTransform.DOLocalMove(new Vector3(targetPosX, targetPosY), aTime));
            sequence.AppendInterval(dTime);
            timeCounter += aTime;
            timeCounter += dTime;
        }
        sequence.Append(
            pupilTransform.DOLocalMove(new Vector3(0f, 0f), 0.05f).OnComplete(callback.Invoke)
        );
        sequence.Play();
    }

    /// <summary>
    /// Crown toggle: stops a spinning hand, otherwise starts the current stage's hand.
    /// </summary>
    private void ClickCrown() {
        if (isRotating) {
            StopRotate();
            return;
        }
        StartRotate();
    }

    ///<summary>
    ///将秒针和分针停止在某个特定位置上（HACK：0点试图修改transform.eulerAngles产生BUG；这里使用rotation规避此BUG）
    ///</summary>
    private void HandStop(int type) {

        // Hand i gets angles[i] as its world rotation, so handTransforms must not hold more
        // entries than the two in nearSixAngle.
        float[] angles = nearSixAngle;
        for (var i = 0; i < handTransforms.Count; i++) {
            handTransforms[i].rotation = Quaternion.Euler(new Vector3(0f, 0f, angles[i]));
        }
    }

    /// <summary>
    /// 持续播放瞳孔收缩和放大的不规则动画
    /// </summary>
    void Start() {
        // Start runs once per component, unlike OnEnable, so the skip listener and the pinch
        // coroutine are not added again when the object is re-enabled.
        skipButton.onClick.AddListener(Skip);
        StartCoroutine("PupilPinchAnimation");
    }

    private void ValidateEyeOpen() {  //HACK 测试眼睛是否睁开的函数

        // Reads the current stage's hand. eulerAngles.z already lies between 0 and 360, so rot360
        // is 0 and tempSmall equals the truncated rotZ. Example: a target of 90 counts as open
        // from 75 to 104 degrees.
        Quaternion hourRot = handTransforms[index].rotation;
        int rotZ = (int)hourRot.eulerAngles.z;
        int rot360 = Mathf.Abs(rotZ / 360);
        int tempSmall = Mathf.Abs(rotZ + rot360 * 360);

        int angle=hourAngles[index];
        var isOpen=tempSmall >= angle - 15 && tempSmall < angle + 15;
        // Only a change of state touches the lids, so the lid sound plays once per crossing rather
        // than on every frame.
        if(isOpen==isEyeOpen)return;
        isEyeOpen=isOpen;
        //HACK 睁眼闭眼
        ShowEyelid(!isOpen);
    }

    IEnumerator ShowClickTip() {
        // After the hand has been stopped for 3 seconds a tip appears, and 3 seconds later the
        // lids close and rotation resumes; StartRotate and ClickEye cancel this.
        yield return new WaitForSeconds(3);
        QA.dialogUI.ShowTip("100002_common_348", null);
        yield return new WaitForSeconds(3);
        ShowEyelid(true);
        StartRotate();
    }

    private void StartAnimation() {

        // Enables the controller prompt switching in Update.
        gameStart = true;
        if (animationLv == 0)//HACK 开局头三秒动画
        {
            // The pupil sweeps to -18, then +18, then back to 0, at 0.5 s each. It then jitters,
            // closes the lids and starts rotation, and only after that are eye pokes allowed.
            Sequence sequence = DOTween.Sequence();
            sequence.Append(pupilTransform.DOLocalMoveX(-18f, 0.5f).SetEase(Ease.Linear));
            sequence.Append(pupilTransform.DOLocalMoveX(18f, 0.5f).SetEase(Ease.Linear));
            sequence.Append(pupilTransform.DOLocalMoveX(0f, 0.5f).OnComplete(() => {

                EyeMove(2.5f, true, () => {
                    ShowEyelid(true);
                    StartRotate();
                    eyeButton.interactable = true;
                });
            }).SetEase(Ease.Linear));
            sequence.Play();
        }
    }

    //HACK 转动秒针和分针，同时把皇冠也平移到指定位置
    private void StartRotate() {
        // isRotating becomes true only once the crown finishes moving, so the crown button stays
        // disabled during that move.
        if (isRotating)
            return;
        crownButton.interactable = false;

        StopCoroutine("ShowClickTip");

        crownButton.transform.DOLocalMoveX(crownPos[0], 0.5f).SetEase(Ease.Linear).OnComplete(() => {

            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/wristwatchtictac01", true, 1f, 0f, null);
            isRotating = true;
            // LocalAxisAdd of 360 with infinite loops keeps adding full turns at a steady rate: 4
            // s per turn in stage 0 and 1.5 s in stage 1.
            handTweener = handTransforms[index].DOLocalRotate(new Vector3(0f, 0f, 360f), perTime[index], RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1)
                .OnUpdate(ValidateEyeOpen);   //OnUpdate将每帧检测眼睛开闭状态的函数附着在旋转动画上
            gearTweener = gearTransforms[index].DOLocalRotate(new Vector3(0f, 0f, 360f), perTime[index], RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
            crownButton.interactable = true;
        });

    }

    private bool gameStart = false;
    void Update() {
        if (gameStart) {
            // In console mode, the centre prompt shows while stopped and the crown prompt while
            // spinning, matching what Action1 does in each state.
            ACenterImage.gameObject.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console && !isRotating);
            ACrownImage.gameObject.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console && isRotating);
        }

    }

    private void StopRotate() {
        if (!isRotating)
            return;
        crownButton.interactable = false;

        // The crown snaps back in 0.01 s. Rotation state clears only in its callback, after the
        // ticking sound stops and both tweens are killed.
        crownButton.transform.DOLocalMoveX(crownPos[1], 0.01f).SetEase(Ease.Linear).OnComplete(() => {

            SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 1/wristwatchtictac01");

            if (handTweener != null)
                handTweener.Kill();

            if (gearTweener != null)
                gearTweener.Kill();

            isRotating = false;
            crownButton.interactable = true;
            StartCoroutine("ShowClickTip");
        });

    }

    /// <summary>
    /// isShow true fills the lids (eye closed) and false empties them (eye open); each call plays
    /// the matching movement sound unless playSound is false.
    /// </summary>
    private void ShowEyelid(bool isShow, bool playSound = true) {
        if (playSound) {
            SoundManager.instance.PlayEffect(isShow ? "Music/1 ChapterOne/Section 1/MovementFast03" : "Music/1 ChapterOne/Section 1/01MovementFast1", false, 0.5f, 0f, null);
        }
        for (var i = 0; i < eyelids.Count; i++) {
            eyelids[i].DOFillAmount(isShow ? 1 : 0, 0.1f);
        }
    }

    #region 瞳孔收缩放大动画的1~3的三级动画和可强化跳出的动画的第四阶段
    /// <summary>
    /// 瞳孔收缩放大动画的一级动画
    /// </summary>
    private IEnumerator PupilPinchAnimation() {
        // Each pass tweens _PinchUvAmount to a random base value, twitches around it 6 to 8 times
        // when animationLv is below 5, eases back near 0, then waits. Higher levels shorten the
        // pause and raise the base. Level 0, set by OnEnable, keeps the 2 to 4 s pause and a base
        // between 0.01 and 0.03.
        do {
            var stopTime = new float[] { 2f, 4f };
            var value = new float[] { 0.01f, 0.03f };
            if (animationLv == 1)//HACK animationLv是决策当前派遣的眨眼和眼球动画，1到5阶段，1的动画最弱，随着危险感增强动画也会增强
            {
                stopTime = new float[] { 1f, 2f };
                value = new float[] { 0.03f, 0.05f };
            }
            else if (animationLv == 2 || animationLv == 3) {
                stopTime = new float[] { 0.5f, 0.8f };
                value = new float[] { 0.04f, 0.07f };
            }
            else if (animationLv == 4) {
                stopTime = new float[] { 0.1f, 0.1f };
                value = new float[] { 0f, 0.001f };
            }

            var time = Random.Range(0.2f, 0.6f);
            float value1 = Random.Range(value[0], value[1]);
            eyeMaterial.DOFloat(value1, "_PinchUvAmount", time);
            var time3 = Random.Range(2f, 2.5f);
            var t = Random.Range(6, 9);
            if (animationLv < 5)//HACK animationLv是1到4走这个分支，仿佛有一股拉扯感，5的眼睛会持续抽搐状态
            {
                for (var i = 0; i < t; i++) {
                    var animationTime = Random.Range(0.1f, 0.2f);
                    yield return new WaitForSeconds(animationTime * 1.2f);
                    eyeMaterial.DOFloat(value1 + Random.Range(-0.02f, 0.015f), "_PinchUvAmount", animationTime);
                }
            }
            yield return new WaitForSeconds(time3);
            var animationTime1 = 0.3f;
            eyeMaterial.DOFloat(Random.Range(0f, 0.02f), "_PinchUvAmount", animationTime1).SetEase(Ease.Linear);
            yield return new WaitForSeconds(time);
            var waitTime = Random.Range(stopTime[0], stopTime[1]);
            yield return new WaitForSeconds(waitTime);
        } while (animationLv != 4);
        StopCoroutine("PupilPinchAnimation");//HACK animationLv是4停止播放动画
    }



    #endregion

    void Skip() {
        // Pauses scaled time while the confirm dialog is open, and restores the saved scale on
        // both confirm and cancel.
        var timeScale = Time.timeScale;
        Time.timeScale = 0f;
        GameController.manager.infoAlertUI.Show(GameController.manager.GetSkipTitleString(), () => {
            Time.timeScale = timeScale;
            // Kills the glow sequence and the pupil fades so that their completion callbacks do
            // not run after the skip closes the page.
            if (glowSequence != null)
                glowSequence.Kill();
            pupilImage.DOKill();
            SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 1/wristwatchtictac01");
            SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 1/01MovementFast1");
            SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 5/bacbguan");
            SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 1/MovementFast03");

            // Repeats the finishing steps of the normal ending: adding the task, setting the exit
            // state, hiding the page and raising F45.
            QA.taskMan.AddTaskId(300255);
            QA.interfaceUIMan.SetExitState(true, null);
            GameController.manager.interfaceUIManager.HidePage("ChapterOneWatchEyeGame", null, true);
            QA.eventTriggerCtrl.HandleEventWithId("F45");
        }, () => {
            Time.timeScale = timeScale;
        });
    }

    private void OnDisable() {
        // Stops looping and lid sounds that may still be playing, and restores the operating tips
        // hidden in OnEnable.
        SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 1/wristwatchtictac01");
        SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 1/MovementFast03");
        SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 1/01MovementFast1");
        GameController.manager.operatingTipsUI.SetShowState(true);
    }
}
