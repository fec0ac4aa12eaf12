/*
 * Plays a scripted ending cutscene. Enabling the object unlocks an achievement, hides the exit,
 * tips and backpack UI and starts the music silent. Start then runs one async sequence that fades
 * in the backdrop, animates the first scene and waits on numbered dialogs. It uses the loading
 * screen to swap to the cemetery and then to the bear scene. Many tweens run at the same time, and
 * only some of them are awaited.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PureGoodness : MonoBehaviour
{
    public GameObject firstSee;
    public GameObject cemetery;
    public GameObject flower;
    public GameObject bearFirst;
    public GameObject bearEnd;

    public Image idleYL;
    public Image idlePolice;
    public Image waveYL;
    public Image farPP;
    public Image nearPP;
    public Image cemeteryZCY;

    public Image cemeteryMother;

    public Image zdsHand1;
    public Image zdsHand2;


    public CanvasGroup bg;

    void OnEnable()
    {
        GameController.manager.steamAchi.UnlockAchievements("Unfulfilled Old Dream");
        QA.interfaceUIMan.SetExitState(false );
        QA.operatingTipsUI.SetShowState(false);
        SoundManager.instance.StopMusic();
        SoundManager.instance.StopAllEffect();
        GameUI.instance.ShowBackpackBtn = false;

        // Volume is taken to 0 before the track starts, so it begins silent; ShowImage raises it
        // to 1 once the backdrop has faded in.
        SoundManager.instance.ChangeMusicVolume(0, 1);
        SoundManager.instance.PlayMusic("Music/5 Background/chunsnabgm");
    }
    private void Start()
    {
         // The UniTask is not awaited, so Start returns at once and the sequence runs on by
         // itself.
         ShowImage();
    }


    private async UniTask ShowImage()
    {
        bg.DOFade(1,1.5f);
        await UniTask.Delay(TimeSpan.FromSeconds(2));
        SoundManager.instance.ChangeMusicVolume(1, 1); 
        
        // All four first-scene tweens share this 3-second duration and start together, so awaiting
        // the firstSee scale alone waits for all of them.
        float moveTime = 3.0f;
        idleYL.gameObject.transform.DOLocalMove(new Vector3(490, -119, 0), moveTime);
        idlePolice.gameObject.transform.DOLocalMove(new Vector3(769, -132, 0), moveTime);
        
        idleYL.gameObject.transform.DOScale(new Vector3(1, 1, 1), moveTime);
        idlePolice.gameObject.transform.DOScale(new Vector3(1, 1, 1), moveTime);
        
        firstSee.transform.DOLocalMove(Vector3.zero, moveTime);
        
        var tweenPic = firstSee.transform.DOScale(new Vector3(1f, 1f, 1f), moveTime);
        await tweenPic;
        await UniTask.Delay(TimeSpan.FromSeconds(1));
        await QA.dialogUI.AsyncShowDialog(500700);
        // These crossfades are not awaited; they play while the next dialog is on screen.
        farPP.DOFade(0, moveTime);
        nearPP.DOFade(1, moveTime);
        idleYL.DOFade(0, moveTime);
        waveYL.DOFade(1, moveTime);

        await QA.dialogUI.AsyncShowDialog(500786);
       
        // The scene swap happens only while the loading screen covers it.
        await GameController.manager.sceneLoadingUI.AsyncShow();
        
        firstSee.transform.parent.gameObject.SetActiveFast(false);
        cemetery.SetActiveFast(true);
        
        await GameController.manager.sceneLoadingUI.AsyncHide();
        
        flower.SetActiveFast(true);


        await flower.GetComponent<Image>().DOFade(1, 1);
        
        await QA.dialogUI.AsyncShowDialog(500701);
        await GameController.manager.sceneLoadingUI.AsyncShow();
        cemetery.SetActiveFast(false);
        flower.SetActiveFast(false);
        bearFirst.SetActiveFast(true);
        await GameController.manager.sceneLoadingUI.AsyncHide();
        bearEnd.SetActiveFast(true);

        await bearEnd.GetComponent<Image>().DOFade(1, 2);
        // The pan and zoom start without being awaited and play while dialog 500702 is shown.
        bearEnd.transform.DOLocalMove(new Vector3(189, 89, 0), 2);
        bearEnd.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 2);
        
        await QA.dialogUI.AsyncShowDialog(500702);
        
        bearEnd.transform.DOLocalMove(new Vector3(0, 0, 0), 2);
        await bearEnd.transform.DOScale(new Vector3(1f, 1f, 1f), 2);
        
        // Each zero-duration colour tween completes at once, so the await returns right after the
        // first one. The nested callbacks keep swapping the two hand images in the background,
        // with Util.DelayExecuteWithSecond(0.5f) calls between the swaps, and they end with
        // zdsHand2 visible.
        await zdsHand1.DOColor(new Color(1, 1, 1, 0), 0f).OnComplete(() => {
            zdsHand2.DOColor(new Color(1, 1, 1, 1), 0f).OnComplete(() => {
                Util.DelayExecuteWithSecond(0.5f, () => {
                    zdsHand2.DOColor(new Color(1, 1, 1, 0), 0f).OnComplete(() => {
                        zdsHand1.DOColor(new Color(1, 1, 1, 1), 0f).OnComplete(() => {
                            Util.DelayExecuteWithSecond(0.5f, () => {
                                zdsHand1.DOColor(new Color(1, 1, 1, 0), 0f).OnComplete(() => {
                                    zdsHand2.DOColor(new Color(1, 1, 1, 1), 0f).OnComplete(() => {
                                    });
                                });
                            });
                        });
                    });
                });
            });
        });

        
        await UniTask.Delay(TimeSpan.FromSeconds(3));
        
        // The callback runs when the 1.5-second fade completes. It mutes the music, shows the
        // loading screen and starts the End1 title tween, and the lines below do not wait for it.
        bearFirst.GetComponent<CanvasGroup>().DOFade(0, 1.5f).OnComplete(() => { 
            SoundManager.instance.ChangeMusicVolume(0, 1); 
            GameController.manager.sceneLoadingUI.Show(); 
            GameController.manager.titleUI.AsyncGameEndTween(TitleType.End1); 
        });
        
        bearFirst.SetActiveFast(false);

        // The ending song is shown half a second after the fade begins, which is before the fade's
        // completion callback.
        await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
        GameUI.instance.endingSong.Show();
    }
}
