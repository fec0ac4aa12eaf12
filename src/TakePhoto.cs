/*
 * Runs a camera-viewfinder scene: OnEnable picks a setup from the current section and the active
 * scene name, and in most setups two TakePhotoPointer controls push the photo out of focus until
 * the player undoes it. Update maps the left pointer's value to blur and focus scale, and the
 * right pointer's value to a ghost-image offset along a random direction chosen in OnEnable.
 * Releasing either pointer calls Shoot, which accepts the shot only when both values are at most
 * 0.02, locks input through IsClickable, flashes white and then plays a scripted sequence for the
 * scene. In scene "303" without task 300400, OnEnable instead plays a low-battery sequence and
 * leaves the camera unclickable.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System;
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using Spine.Unity;
public class TakePhoto:MonoBehaviour
{
    /// <summary>
    /// Index 0 is used in scene "302", index 1 in scene "303", index 2 after dialog 500460 in the
    /// "303" sequence, and index 3 in every other case, so all four slots are read.
    /// </summary>
    public Sprite[] photoSpriteArr = new Sprite[4];
    /// <summary>
    /// Shoot shows index 0 during the zoom in scene "303" and index 1 once the zoom to double scale
    /// has finished.
    /// </summary>
    public Sprite[] photoParents = new Sprite[2];
    
    /// <summary>
    /// Writing this field directly skips the SetDragState calls made in the IsClickable setter, so
    /// set the property unless the pointers should keep their current drag state.
    /// </summary>
    [HideInInspector]
    public bool isClickable = true;
    /// <summary>
    /// Shows the same sprite as the main image but is offset by the right pointer, so the photo
    /// looks doubled until that value returns to zero.
    /// </summary>
    public Image ghostingImage;
    /// <summary>
    /// Set to transparent on enable, then faded through 0.7, 0.4 and 1 alpha in the low-battery
    /// sequence.
    /// </summary>
    public Image black;
    public GameObject parentSitObj;
    public GameObject parentSitGhostingObj;
    public GameObject zdsObj;
    public List<GameObject> parentFallObjList;
    public GameObject focus;
    public GameObject powerDisplay;
    public GameObject lowPowerDisplay;
    public GameObject lowPowerDisplayPower;
    public GameObject lowPowerDisplaymask;
    public TakePhotoPointer leftPointer;
    public TakePhotoPointer rightPointer;
    public GameObject tips;

    [Header("山顶拍照事件")]
    public GameObject photoPos;
    public GameObject parents;
    public GameObject zdsPhoto;
    /// <summary>
    /// Assigned to the Image in Awake; its _BlurSize is driven every frame in Update and set back
    /// to 0 in Shoot once a shot is taken.
    /// </summary>
    public Material mat;
    public GameObject poster;
    private Image image;
    /// <summary>
    /// A 200-unit vector rotated by a random angle in OnEnable and scaled by the right pointer's
    /// value in Update.
    /// </summary>
    private Vector3 moveVector;

    /// <summary>
    /// Keeps both pointers' drag state in step with the flag, so when the flag is false the
    /// pointers are locked as well.
    /// </summary>
    public bool IsClickable
    {
        get
        {
            return isClickable;
        }
        set
        {
            isClickable = value;
            leftPointer.SetDragState(isClickable);
            rightPointer.SetDragState(isClickable);
        }
    }

    /// <summary>
    /// Render queue 3000 is Unity's Transparent queue; the material is attached here once, before
    /// OnEnable and Update first read it.
    /// </summary>
    private void Awake()
    {
        image = GetComponent<Image>();

        mat.renderQueue = 3000;
        image.material = mat;
    }

    private async void OnEnable()
    {
        parentSitGhostingObj.SetActiveFast(false);
        poster.SetActiveFast(false);

        GameController.manager.operatingTipsUI.SetShowState(false);

        // A zero-duration fade sets alpha to 0 at once, clearing any black left over from an
        // earlier low-battery run.
        black.DOFade(0, 0);
        powerDisplay.SetActiveFast(true);
        lowPowerDisplay.SetActiveFast(false);
        lowPowerDisplaymask.SetActiveFast(false);
        ghostingImage.gameObject.SetActiveFast(true);

        parents.SetActiveFast(false);
        zdsPhoto.SetActiveFast(false);

        // Only section 200014 in scene "302" or "303" gets its own setup; any other section or
        // scene falls through to the final else.
        if (GameController.manager.envInfo.curSection == 200014 && SceneManager.GetActiveScene().name == "302")
        {
            image.sprite = photoSpriteArr[0];
            ghostingImage.sprite = photoSpriteArr[0];
            IsClickable = true;
            QA.interfaceUIMan.SetExitState(false);

            QA.operatingTipsUI.SetShowState(false);
            tips.SetActiveFast(true);
        }
        else if(GameController.manager.envInfo.curSection == 200014 && SceneManager.GetActiveScene().name == "303")
        {
            tips.SetActiveFast(false);

            // With task 300400 the camera is usable in scene "303"; without it the low-battery
            // sequence below runs instead.
            if (QA.taskMan.HasTaskId(300400))
            {
                image.sprite = photoSpriteArr[1];
                ghostingImage.sprite = photoSpriteArr[1];
                IsClickable = true;

                parentSitObj.SetActiveFast(true);
                parentSitGhostingObj.SetActiveFast(true);
                QA.interfaceUIMan.SetExitState(false);
            }
            else
            {
                image.sprite = photoSpriteArr[1];
                ghostingImage.sprite = photoSpriteArr[1];
                // Because this is false, the callbacks at the end of OnEnable are never registered
                // and Update returns early, so this path can never reach Shoot.
                IsClickable = false;

                QA.interfaceUIMan.SetExitState(false);

                powerDisplay.SetActiveFast(false);
                lowPowerDisplay.SetActiveFast(true);
                lowPowerDisplaymask.SetActiveFast(true);
                // The three awaited fades take 0.5 s each, 1.5 s in all, and leave the overlay
                // fully black.
                await black.DOFade(0.7f , 0.5f).SetEase(Ease.Linear);
                await black.DOFade(0.4f , 0.5f).SetEase(Ease.Linear);
                await black.DOFade(1f , 0.5f).SetEase(Ease.Linear);
                await UniTask.Delay(TimeSpan.FromSeconds(1.5f));
                // The power indicator blinks off, on, off, on, off and on, spaced 0.3 s apart,
                // while the tone plays.
                lowPowerDisplayPower.SetActiveFast(false);

                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/A dead tone");

                await UniTask.Delay(TimeSpan.FromSeconds(0.3f));
                lowPowerDisplayPower.SetActiveFast(true);

                await UniTask.Delay(TimeSpan.FromSeconds(0.3f));
                lowPowerDisplayPower.SetActiveFast(false);

                await UniTask.Delay(TimeSpan.FromSeconds(0.3f));
                lowPowerDisplayPower.SetActiveFast(true);

                await UniTask.Delay(TimeSpan.FromSeconds(0.3f));
                lowPowerDisplayPower.SetActiveFast(false);

                await UniTask.Delay(TimeSpan.FromSeconds(0.3f));
                lowPowerDisplayPower.SetActiveFast(true);

                await UniTask.Delay(TimeSpan.FromSeconds(1.5f));

                QA.interfaceUIMan.HideAllPage(null);
                SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 1/A dead tone");

                // Awaiting the dialog means the player is restored and task 300399 is added only
                // after it closes.
                await QA.dialogUI.AsyncShowDialog(500454);

                {
                    var tmpSpineAni = Util.Find<SkeletonAnimation>("J8");
                    Util.FadeOutSkeleton(tmpSpineAni.gameObject, "beishen", 0.2f);
                    PlayerControl.instance.Show(tmpSpineAni.gameObject.transform.position);
                    QA.taskMan.AddTaskId(300399);
                }
            }
        }
        else
        {
            // Hides zdsObj and every object in parentFallObjList, because these are shown only at
            // the end of the scene "303" sequence in Shoot.
            zdsObj.SetActiveFast(false);
            for (int i = 0;i < parentFallObjList.Count;i++)
            {
                parentFallObjList[i].SetActiveFast(false);
            }
            image.sprite = photoSpriteArr[3];
            ghostingImage.sprite = photoSpriteArr[3];
            IsClickable = true;
            QA.interfaceUIMan.SetExitState(false);
            tips.SetActiveFast(false);
        }

        leftPointer.ResetRandom();
        rightPointer.ResetRandom();

        // Random.Range with int arguments excludes 360, so the angle is a whole degree from 0 to
        // 359. For example, 90 degrees turns (0,200,0) into (-200,0,0); with a right value of 0.5
        // the ghost image then sits at (-100,0,0).
        moveVector = Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0, 360)) * new Vector3(0f, 200f, 0f);

        // Callbacks are added only when the camera starts clickable; each one rechecks
        // IsClickable, because Shoot clears it while its sequence runs.
        if (IsClickable)
        {
            leftPointer.SetPointerUpCallback(() => { if (!IsClickable) return; Shoot(); });
            rightPointer.SetPointerUpCallback(() => { if (!IsClickable) return; Shoot(); });
        }
    }

    /// <summary>
    /// Shows the operating tips again; OnEnable hid them.
    /// </summary>
    private void OnDisable()
    {
        QA.operatingTipsUI.SetShowState(true);
    }

    private void Update()
    {
        // Returning early keeps the values that Shoot resets after a shot, because otherwise the
        // next frame would overwrite them from the pointer values.
        if (!IsClickable) 
            return;
        ghostingImage.transform.localPosition = moveVector * rightPointer.value;
        // Example: with left 0.2 and right 0.1, blur is 5, the focus scale is 1.3 on x and y, and
        // the ghost image is 20 units from the centre.
        mat.SetFloat("_BlurSize", leftPointer.value * 25);
        focus.transform.localScale = new Vector3(1 + leftPointer.value + rightPointer.value, 1 + leftPointer.value + rightPointer.value, 1);
    }

    public async void Shoot()
    {
        // The tolerance is inclusive: a value of 0.02 passes and 0.03 does not. A rejected shot
        // returns silently and leaves the camera clickable, so the player can keep adjusting.
        if (leftPointer.value > 0.02f || rightPointer.value > 0.02f)
            return;

        // This is set before the first await, so a second pointer release during the delays is
        // ignored by the callback checks.
        IsClickable = false;

        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/Focuses Successful Sound");

        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));

        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/Camera press the shutter");

        // Focus, blur and ghost offset are reset while the white cover is up, so the photo appears
        // sharp once it fades out.
        await GameController.manager.sceneLoadingUI.AsyncShow(Color.white , 0.1f);
        ghostingImage.transform.localPosition = Vector3.zero;
        mat.SetFloat("_BlurSize", 0f);
        focus.transform.localScale = Vector3.one;

        if(GameController.manager.envInfo.curSection == 200014)
        {
            var scene = SceneManager.GetActiveScene();
            if(scene.name == "302")
            {
                poster.SetActiveFast(true);
            }
        }

        await GameController.manager.sceneLoadingUI.AsyncHide(0.8f);
        if (GameController.manager.envInfo.curSection == 200014 && SceneManager.GetActiveScene().name == "302")
        {
            // Only the sign of the x scale changes: a scale of 0.8 or -0.8 on every axis becomes
            // (-0.8, 0.8, 0.8). Both skeletons are then registered at their current local
            // positions with the idle animation.
            var ylObj = Util.Find<SkeletonAnimation>("EventJ3YLNormal");
            var ppObj = Util.Find<SkeletonAnimation>("EventJ3PPNormal");
            float x = ylObj.transform.localScale.x;
            float scaleAbs = Mathf.Abs(x);
            ylObj.transform.localScale = new Vector3(-scaleAbs, scaleAbs, scaleAbs);
            GameController.manager.envInfo.RegisterSkeleton("EventJ3YLNormal", ylObj.transform.localPosition, "idle", true, -1);
            GameController.manager.envInfo.RegisterSkeleton("EventJ3PPNormal", ppObj.transform.localPosition, "idle", true, 1);

            // Activates the first child of NormalPoster and deactivates the first child of
            // StartPoster, matching the poster shown under the white cover.
            GameObject.Find("NormalPoster").transform.GetChild(0).gameObject.SetActiveFast(true);
            GameObject.Find("StartPoster").transform.GetChild(0).gameObject.SetActiveFast(false);


            await UniTask.Delay(TimeSpan.FromSeconds(1.5f));

            QA.interfaceUIMan.HideAllPage(null);
            await QA.dialogUI.AsyncShowDialog(500725);
            QA.taskMan.AddTaskId(300397);

            GameController.manager.storyUI.Hide();
        } 
        else if (GameController.manager.envInfo.curSection == 200014 && SceneManager.GetActiveScene().name == "303")
        {
            await UniTask.Delay(TimeSpan.FromSeconds(1));

            ghostingImage.gameObject.SetActiveFast(false);

           // The move is not awaited, so it runs alongside the awaited one-second scale and both
           // end together.
           transform.DOLocalMove(photoPos.transform.localPosition, 1).SetEase(Ease.Linear);
            await transform.DOScale(photoPos.transform.localScale, 1).SetEase(Ease.Linear);

            await UniTask.Delay(TimeSpan.FromSeconds(1));
            await GameController.manager.sceneLoadingUI.AsyncShow(0.5f);

            await SoundManager.instance.AsyncPlayEffect("Music/3 ChapterThree/Section 1/Through");

            await UniTask.Delay(TimeSpan.FromSeconds(0.5f));

            // The parents object is shown with both child images hidden, and they are revealed one
            // at a time after the cover fades.
            parents.SetActiveFast(true);

            GameObject img1 = parents.transform.GetChild(0).gameObject;
            img1.SetActiveFast(false);
            GameObject img2 = parents.transform.GetChild(1).gameObject;
            img2.SetActiveFast(false);

            zdsPhoto.SetActiveFast(true);
            // The fade-out is not awaited, so the following one-second delay starts at the same
            // moment as the fade.
            GameController.manager.sceneLoadingUI.AsyncHide(0.5f);

            await UniTask.Delay(TimeSpan.FromSeconds(1));
            img1.SetActiveFast(true);

            await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
            img2.SetActiveFast(true);

            
            await UniTask.Delay(TimeSpan.FromSeconds(0.8f));
            img2.SetActiveFast(false);

            await UniTask.Delay(TimeSpan.FromSeconds(0.2f));
            img2.SetActiveFast(true);

            await UniTask.Delay(TimeSpan.FromSeconds(1));

            await QA.dialogUI.AsyncShowDialog(500459);

            img1.SetActiveFast(false);
            img2.SetActiveFast(false);
            // Each of the three beats tilts by 2 or -2 degrees for 0.3 s and back for 0.3 s while
            // scale grows over 0.6 s, to 1.05, then 1.1, then 1.15.
            parents.transform.DOLocalRotate(new Vector3(0, 0, 2), 0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                parents.transform.DOLocalRotate(Vector3.zero, 0.3f).SetEase(Ease.Linear);
            });
            await parents.transform.DOScale(new Vector3(1.05f, 1.05f, 1), 0.6f).SetEase(Ease.Linear);

            await UniTask.Delay(TimeSpan.FromSeconds(0.8f));
            parents.transform.DOLocalRotate(new Vector3(0, 0, -2), 0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                parents.transform.DOLocalRotate(Vector3.zero, 0.3f).SetEase(Ease.Linear);
            });
            await parents.transform.DOScale(new Vector3(1.1f, 1.1f, 1), 0.6f).SetEase(Ease.Linear);

            await UniTask.Delay(TimeSpan.FromSeconds(0.8f));
            parents.transform.DOLocalRotate(new Vector3(0, 0, 2), 0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                parents.transform.DOLocalRotate(Vector3.zero, 0.3f).SetEase(Ease.Linear);
            });
            await parents.transform.DOScale(new Vector3(1.15f, 1.15f, 1), 0.6f).SetEase(Ease.Linear);
            await QA.dialogUI.AsyncShowDialog(500731);


            await UniTask.Delay(TimeSpan.FromSeconds(1));
            parents.GetComponent<Image>().sprite = photoParents[0];
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/tuijinkongb");
            // A 0.2 s jump to double scale follows the sprite swap to index 0.
            await parents.transform.DOScale(new Vector3(2, 2, 1), 0.2f).SetEase(Ease.Linear);

            parents.GetComponent<Image>().sprite = photoParents[1];
            await UniTask.Delay(TimeSpan.FromSeconds(1));
            // The cover is shown without awaiting; the three-second delay then covers the resets
            // below, so the viewer does not see the photo snap back.
            GameController.manager.sceneLoadingUI.Show(null, -1f);

            await UniTask.Delay(TimeSpan.FromSeconds(3));
            parents.SetActiveFast(false);
            zdsPhoto.SetActiveFast(false);
            // Undoes the move and scale applied to this transform when the "303" sequence began.
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
            image.sprite = photoSpriteArr[1];
            await GameController.manager.sceneLoadingUI.AsyncHide(0.5f);


            await QA.dialogUI.AsyncShowDialog(500460);
            image.sprite = photoSpriteArr[2];

            await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
            // Swaps the seated parents for zdsObj and the fall objects, which OnEnable's else
            // branch hides.
            parentSitObj.SetActiveFast(false);
            zdsObj.SetActiveFast(true);
            for (int i = 0;i < parentFallObjList.Count;i++)
            {
                parentFallObjList[i].SetActiveFast(true);
            }

            await QA.dialogUI.AsyncShowDialog(500733);

            await UniTask.Delay(TimeSpan.FromSeconds(0.8f));
            PlayerControl.instance.Hide(0f);
            GameObject.Find("J8").transform.GetChild(0).gameObject.SetActiveFast(true);

            QA.interfaceUIMan.HideAllPage(null);
            // Tab, Escape and both Options buttons are disabled for the scripted dialogs and
            // enabled again at the end; both changes skip when the layer is null.
            if(GameUI.instance.layer != null)
            {
                GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, false);
                GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, false);
                GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.Options, false);
                GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.PS4_Options, false);
            }
            await QA.dialogUI.AsyncShowDialog(500461);
            // The fox effect is awaited before the next dialog and removed only after dialog
            // 500846 closes.
            await GameController.manager.cameraEffect.AsyncPlayFoxEffect(1.2f);
            await QA.dialogUI.AsyncShowDialog(500846);
            GameController.manager.cameraEffect.RemoveFoxEffect();
            SoundManager.instance.PlayMusic("Music/5 Background/3tansuo");
            GameObject.Find("EventJ5YLFrontage").transform.GetChild(0).gameObject.GetComponent<SkeletonAnimation>().SetAnimation("idle", true);
            await QA.dialogUI.AsyncShowDialog(500462);

            GameObject.Find("EventJ5PPFrontage").transform.GetChild(0).gameObject.GetComponent<SkeletonAnimation>().SetAnimation("Fade-back", true);
            // The registration repeats the Fade-back animation and reads the position from the
            // same child that was just animated.
            GameController.manager.envInfo.RegisterSkeleton("EventJ5PPFrontage", GameObject.Find("EventJ5PPFrontage").transform.GetChild(0).transform.localPosition, "Fade-back", true, 1);
            await QA.dialogUI.AsyncShowDialog(500734);

            GameObject.Find("EventJ5YLFrontage").transform.GetChild(0).gameObject.SetActiveFast(false);
            GameObject.Find("EventJ5YLFadeBack").transform.GetChild(0).gameObject.SetActiveFast(true);
            // Registers the same active states just set on the two frontage and fade-back
            // children.
            GameController.manager.envInfo.RegisterModelState("EventJ5YLFrontage", false);
            GameController.manager.envInfo.RegisterModelState("EventJ5YLFadeBack", true);
            await QA.dialogUI.AsyncShowDialog(500735);


            {
                // Mirrors the restore step in the low-battery path, but adds task 300401 and
                // unlocks the achievement instead.
                var tmpSpineAni = Util.Find<SkeletonAnimation>("J8");
                Util.FadeOutSkeleton(tmpSpineAni.gameObject, "beishen", 0.2f);
                PlayerControl.instance.Show(tmpSpineAni.gameObject.transform.position);
                QA.taskMan.AddTaskId(300401);
                GameController.manager.steamAchi.UnlockAchievements("It All Started With...");
            }

            if (GameUI.instance.layer != null)
            {
                GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, true);
                GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, true);
                GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.Options, true);
                GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.PS4_Options, true);
            }
        }
        else
        {
            // IsClickable stays false after this branch; this file sets it true again only in
            // OnEnable.
            await UniTask.Delay(TimeSpan.FromSeconds(1.5f));
            QA.interfaceUIMan.HideAllPage(null);
        }
    }
}
