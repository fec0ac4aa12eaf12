/*
 * Plays a phone-call scene: on enable it fades a mask away, shows a ringing phone whose label
 * cycles trailing dots, and opens a dialog. When that dialog finishes, the hang-up path stops the
 * ringing, hides the phone and the page, and opens a follow-up dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Text;

public class BoatDesk : MonoBehaviour
{
    public GameObject mobileOpenObject;
    public Text openText;
    public Image maskImage;
    bool isAnswerThePhone;
    KeystrokeLayer layer;
    private void OnEnable()
    {
        // Setup waits until a base UI layer exists above this transform, then disables the exit
        // action and hides the operating tips for this scene.
        Util.DelayExecuteByMono(this, delegate
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            QA.interfaceUIMan.SetExitState(false, layer);
            GameController.manager.operatingTipsUI.SetShowState(false);
        }, delegate
        {
            return KeystrokeManager.FindBaseUILayer(transform) != null;
        });
        isAnswerThePhone = true;
        SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 4/The voice of the telephone connection");
        maskImage.DOFade(0, 0.38f).SetEase(Ease.Linear).OnComplete
        (() =>
            QA.dialogUI.ShowDialog(500535,
            () =>
            {
                SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/zyphang up");
                isAnswerThePhone = false;
                // Stopping by name works only because the coroutine was started by name below;
                // clearing the flag first also ends its outer loop.
                StopCoroutine("AnswerThePhone");
                mobileOpenObject.SetActiveFast(false);
                QA.interfaceUIMan.HidePage("ChapterThreeBoatDesk", null);
                QA.dialogUI.ShowDialog(500803, null);
            })
        );
        StartCoroutine("AnswerThePhone");
    }
    IEnumerator AnswerThePhone()
    {
        var waitForSceonds = new WaitForSeconds(1);
        mobileOpenObject.SetActiveFast(true);
        StringBuilder stringBuilder = new StringBuilder(I18NManager.instance.GetText("100004_common_111")).Append("...");
        while (isAnswerThePhone)
        {
            // With text "X", the label shows "X.", "X..", "X..." one second apart, and then the
            // replace resets it to one dot.
            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                {
                    stringBuilder.Replace("...", ".");
                }
                else
                {
                    stringBuilder.Append(".");
                }

                openText.text = stringBuilder.ToString();
                yield return waitForSceonds;
            }
        }
    }
}
