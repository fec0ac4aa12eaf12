/*
 * Thank-you screen that fades in once the loading screen hides, then reveals a next button. Start
 * binds gamepad Menu to that button once a base UI keystroke layer exists for this transform.
 * Clicking next shows the loading screen and, one second later, stops coroutines, music and
 * effects, hides the game HUD, re-enables its backpack button and loads the start scene.
 */
using DG.Tweening;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class ThanksUI : MonoBehaviour
{
    public CanvasGroup cg;

    public Button nextBtn;
    
    private KeystrokeLayer layer;

    public void Show()
    {
        gameObject.SetActiveFast(true);

        GameController.manager.sceneLoadingUI.Hide(() =>
        {
            // The next button appears only after the 1.2 s linear fade completes.
            cg.DOFade(1, 1.2f).SetEase(Ease.Linear).OnComplete(() => { nextBtn.gameObject.SetActiveFast(true); });
        });
    }

    private void Start()
    {
        // Deferred with the second delegate as its readiness check, because the layer may not yet
        // exist at Start.
        this.DelayExecuteByMono(() =>
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            
            layer.RegisterHandle(InputControlType.Menu, (inputControl) =>
            {
                nextBtn.onClick?.Invoke();
            });
        }, () => KeystrokeManager.FindBaseUILayer(transform) != null);
        
        nextBtn.onClick.AddListener(() =>
        {
            GameController.manager.sceneLoadingUI.Show(() =>
            {
                1f.DelayExecuteWithSecond(() =>
                {
                    QA.coroutineMan.StopAllCoroutine();
                        
                    SoundManager.instance.StopMusic();
                        
                    SoundManager.instance.StopAllEffect();
                        
                    gameObject.SetActiveFast(false);
                        
                    QA.normalUIMan.HidePage(NormalUIType.GameUI);
                        
                    // Restores the flag that GameUI.OnEnable clears for one chapter, so the next
                    // game starts with the button shown.
                    GameUI.instance.ShowBackpackBtn = true;
                    
                    QA.sceneLoadMan.LoadScene("", "StartScene");
                        
                    GameController.manager.sceneLoadingUI.Hide();
                });
            });
        });
    }
}
