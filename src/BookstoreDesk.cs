/*
 * Runs a scripted phone call. TellLine hides the loading screen, plays one keypad sound per entry
 * of zdsNum, then a ringing tone, then dialog 500513. The answers to that dialog decide between
 * revealing the leaflet and a game-end screen that restarts the call. Start gives jiaYuanBtn a
 * callback that fades the tips text out. OnEnable turns off the layer's exit state and the
 * operating tips, and OnDisable restores both and also sets the virtual mouse fade state to zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BookstoreDesk : MonoBehaviour
{
    public HousePositionBtnItem jiaYuanBtn;
    public CanvasGroup mobileCanvas;
    public CanvasGroup leafletCanvas;
    public Image mobileCloseImage;
    public Image mobileOpenImage;
    public Transform target;
    public KeystrokeLayer layer;

    public Text tipsText;
    public Text openText;

    /// <summary>
    /// Each digit is appended to the "Phone button" sound path, selecting which sound plays at that
    /// step.
    /// </summary>
    private int[] zdsNum = new int[] { 1, 8, 4, 0, 6, 5, 5, 2, 8, 7, 5 };

    private void OnEnable()
    {
        QA.interfaceUIMan.SetExitState(false, layer);
        GameController.manager.operatingTipsUI.SetShowState(false);
    }

    private void OnDisable()
    {
        QA.interfaceUIMan.SetExitState(true, layer);
        GameController.manager.operatingTipsUI.SetShowState(true);
        QA.virtualMouseUI.SetFadeState(0f, 0f);
    }

    private void Start()
    {
        jiaYuanBtn.SetCallBack(() =>
        {
            tipsText.DOFade(0f, 0.5f);
        });
        TellLine();
    }

    private void TellLine()
    {
        GameController.manager.sceneLoadingUI.Hide(null, -1f, 0f);
        mobileCanvas.alpha = 1f;
        mobileCloseImage.gameObject.SetActiveFast(true);
        mobileOpenImage.gameObject.SetActiveFast(false);
        Util.DelayExecuteWithSecond(1.2f, () =>
        {
            mobileOpenImage.gameObject.SetActiveFast(true);
            // Declared inside the delayed callback, so every call to TellLine, including a retry,
            // starts again from the first entry.
            int index = 0;
            Util.LoopExecuteWithSeconds(0.5f, zdsNum.Length, () =>
            {
                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/Phone button" + zdsNum[index], false, 1f);
                index++;
            }, () =>
            {
                mobileCloseImage.gameObject.SetActiveFast(false);
                openText.text = I18NManager.instance.GetText("100004_common_111");
                SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Ringing tone 002", false, 1f, 0f, () =>
                {
                    QA.dialogUI.ShowDialog(500513, () =>
                    {
                        // Only answers exactly matching 2, 1, 1 lead to the leaflet, and the
                        // virtual mouse appears only after the 2 s move ends.
                        if (QA.dialogUI.IsAnswerCorrect(new List<int>() { 2, 1, 1 }))
                        {
                            tipsText.DOFade(1f, 3f);
                            leafletCanvas.transform.DOLocalMove(target.localPosition, 2f).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                QA.virtualMouseUI.SetFadeState(1f, 0f);
                            });
                        }
                        else
                        {
                            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/xsa14", false, 1f);
                            GameController.manager.gameEndUI.Show();
                            GameController.manager.gameEndUI.SetContent(() =>
                            {
                                GameController.manager.gameEndUI.Hide();
                                openText.text = I18NManager.instance.GetText("100005_common_39");
                                // Calling TellLine again restarts the whole sequence from the
                                // closed phone, so the call repeats until the answers match.
                                TellLine();
                            });
                        }
                    });
                });
            });
        });
    }
}
