/*
 * Shows a group photo whose sprite depends on whether the room info already holds a PuPuInfo
 * entry. While the stored flag allows, it plays a scripted zoom: the photo scales to 5 while
 * moving to target over 7 s, with double-image flashes and a camera shake timed against that zoom.
 * After the zoom it switches to the empty sprite, runs an inverse effect, zooms back and closes
 * the page after a dialog. OnEnable loads the flag and finds the UI layer that Start uses to block
 * exit. Start stops the chopping-sound loop, and OnDisable restarts it as a positional sound.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Cysharp.Threading.Tasks;

public class PupuGroupPhoto : MonoBehaviour
{
    public int id;

    public Transform target;

    public Image groupPhoto;

    public Sprite havePeople;

    public Sprite noPeople;

    /// <summary>
    /// Unzoomed local position of the photo; the zoom-back tween returns the photo here.
    /// </summary>
    private Vector3 origPos;

    /// <summary>
    /// Handle of the shake loop started 4.5 s into the zoom; the zoom's completion stops it if it
    /// is set and clears it.
    /// </summary>
    private Coroutine shakeCoroutine;

    /// <summary>
    /// The zoom sequence runs only while key is false, and Start sets key to true before it begins.
    /// </summary>
    private CommonMidMsgInfo<bool> pupuGroupMidMsgInfo;

    KeystrokeLayer layer;

    private void Awake()
    {
        origPos = groupPhoto.transform.localPosition;
    }

    private async void Start()
    {
        QA.taskMan.AddTaskId(300276);

        SoundManager.instance.UnRegisterLoopEffect("Music/0 Prologue/chopVegetables", false);
        SoundManager.instance.StopEffect("Music/0 Prologue/chopVegetables");

        origPos = groupPhoto.transform.localPosition;
        // Shows the empty photo if the room info already has a PuPuInfo entry, otherwise the photo
        // with people.
        groupPhoto.sprite = GameController.manager.envInfo.roomObjectInfoDict.ContainsKey((int)BaitRoomObj.PuPuInfo) ? noPeople : havePeople;

        // Waits 1 s, then until the dialog UI is inactive, so the sequence does not start over an
        // open dialog.
        await UniTask.Delay(System.TimeSpan.FromSeconds(1f), false, PlayerLoopTiming.Update);

        await UniTask.WaitUntil(() => !QA.dialogUI.gameObject.activeInHierarchy, PlayerLoopTiming.Update);

        if (pupuGroupMidMsgInfo.key == false)
        {
            QA.interfaceUIMan.SetExitState(false, layer);

            GameUI.instance.ShowBackpackBtn = false;
            GameController.manager.virtualMouseUI.SetFadeState(0f, 0f);
            GameController.manager.operatingTipsUI.SetShowState(false);

            // Set before the awaited dialog, so the flag is already true while that dialog is
            // open.
            pupuGroupMidMsgInfo.key = true;

            await QA.dialogUI.AsyncShowDialog(500858);

            SoundManager.instance.PlayEffect("Music/0 Prologue/Module Production000");
            SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/Module Production000", 1, 1);
            // Both 7 s linear tweens start together, and the delayed calls below are timed from
            // this same moment. The double image appears at 3 s and 5.5 s (0.7 s each) and the
            // shake loop starts at 4.5 s, all before the zoom ends at 7 s.
            DOTween.To(() => groupPhoto.transform.localScale, x => groupPhoto.transform.localScale = x, new Vector3(5, 5, 5), 7).SetEase(Ease.Linear);
            DOTween.To(() => groupPhoto.transform.localPosition, x => groupPhoto.transform.localPosition = x, target.transform.localPosition, 7).SetEase(Ease.Linear).OnComplete(() =>
            {
                // Stops the shake loop if it is still running, then clears any shake left on both
                // cameras.
                if (shakeCoroutine != null)
                {
                    GameController.manager.StopCoroutine(shakeCoroutine);
                    shakeCoroutine = null;
                }

                GameController.manager.cameraEffect.RemoveShake(RalnoVik.CameraType.BOTH);

                // 0.8 s after the zoom ends, the people vanish from the photo and the inverse
                // effect runs on the UI camera. 1 s after that effect completes, the photo shrinks
                // back to scale 1 at origPos over 0.7 s.
                Util.DelayExecuteWithSecond(0.8f, () =>
                {
                    groupPhoto.sprite = noPeople;

                    GameController.manager.cameraEffect.PlayInverseEffect(0.8f, () =>
                    {
                        Util.DelayExecuteWithSecond(1f, () =>
                        {
                            DOTween.To(() => groupPhoto.transform.localScale, x => groupPhoto.transform.localScale = x, new Vector3(1, 1, 1), 0.7f).SetEase(Ease.Linear);
                            DOTween.To(() => groupPhoto.transform.localPosition, x => groupPhoto.transform.localPosition = x, origPos, 0.7f).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                Util.DelayExecuteWithSecond(0.5f, () =>
                                {
                                    // The closing dialog's callback shows the virtual mouse, hides
                                    // this page by name and adds the follow-up task.
                                    QA.dialogUI.ShowDialog(500859, () =>
                                    {
                                        GameController.manager.virtualMouseUI.SetFadeState(1f, 0f);
                                        QA.interfaceUIMan.HidePage("ProloguePuPuGroupPhoto");
                                        QA.taskMan.AddTaskId(300277);
                                    });
                                });
                            });
                        });
                    }, RalnoVik.CameraType.UI_CAMERA);
                });
            });

            Util.DelayExecuteWithSecond(3f, () =>
            {
                GameController.manager.cameraEffect.PlayDoubleImage(0.2f, -0.02f, -0.0137f, -0.02f, RalnoVik.CameraType.UI_CAMERA);

                Util.DelayExecuteWithSecond(0.7f, () =>
                {
                    GameController.manager.cameraEffect.RemoveDoubleImage(RalnoVik.CameraType.UI_CAMERA);
                });
            });

            Util.DelayExecuteWithSecond(4.5f, () =>
            {
                // Repeats PlayAlwaysShake on the UI camera at 0.8 s intervals; the handle is kept
                // so the zoom's completion can stop it.
                shakeCoroutine = Util.LoopExecuteWithSeconds(0.8f, 4, () =>
                {
                    GameController.manager.cameraEffect.PlayAlwaysShake(0.004f, 0.004f, 40, RalnoVik.CameraType.UI_CAMERA);
                });
            });

            Util.DelayExecuteWithSecond(5.5f, () =>
            {
                GameController.manager.cameraEffect.PlayDoubleImage(0.2f, -0.02f, -0.0137f, -0.02f, RalnoVik.CameraType.UI_CAMERA);

                Util.DelayExecuteWithSecond(0.7f, () =>
                {
                    GameController.manager.cameraEffect.RemoveDoubleImage(RalnoVik.CameraType.UI_CAMERA);
                });
            });
        }
    }

    private void OnEnable()
    {
        // Waits until a base UI layer can be found above this transform, then stores it for Start
        // to use when blocking exit.
        Util.DelayExecuteByMono(this, () =>
        {
            this.layer = KeystrokeManager.FindBaseUILayer(transform);
        }, () => KeystrokeManager.FindBaseUILayer(transform) != null);

        // Resets scale and position on every enable, before the flag object is reloaded.
        ResetPhoto();

        // Reloaded on each enable, so Start reads the current key value.
        pupuGroupMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("pupuGroupPhoto");
    }

    private void OnDisable()
    {
        // Same coroutine key as PrologueDinnerTableUI's OnDisable, so this assignment replaces
        // that screen's entry in coroutineDict.
        string name = "chopVegetables100001";

        GameController.manager.virtualMouseUI.SetFadeState(0f, 0f);
        GameController.manager.operatingTipsUI.SetShowState(true);
        GameUI.instance.ShowBackpackBtn = true;
        // 循环播放切菜声
        QA.coroutineMan.coroutineDict[name] = Util.LoopExecuteWithSeconds(2f, -1, () =>
        {
            SoundManager.instance.PlayEffect("Music/0 Prologue/chopVegetables", false, 1f);
            SoundManager.instance.ChangeEffectTypeTo3D("Music/0 Prologue/chopVegetables", GameObject.Find("ChopVegetablesPos").transform.position, 1, 54);
        });

        SoundManager.instance.RegisterLoopEffect("Music/0 Prologue/chopVegetables", false, name, 0f, 1f, -1, 1f, 1f, true, GameObject.Find("ChopVegetablesPos").transform.position, 1f, 54f);
    }

    /// <summary>
    /// Restores the unzoomed photo. origPos is stored in Awake, before the first OnEnable.
    /// </summary>
    private void ResetPhoto()
    {
        groupPhoto.transform.localScale = new Vector3(1, 1, 1);
        groupPhoto.transform.localPosition = origPos;
    }
}
