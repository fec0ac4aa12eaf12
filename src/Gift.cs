/*
 * Handles the one-time opening of a gift box. A button click, or the Action1 input mapped onto
 * that click, fades the box away and then plays two dialogs, hiding the ChapterThreeGift page
 * between them. Finally it publishes a GiftMessage. The input layer exists only while the object
 * is enabled, and disabling it also shows the operating tips again.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Gift : MonoBehaviour
{
    public Button giftBoxBtn;
    public KeystrokeLayer layer;

    bool isFirst = true;

    void OnEnable()
    {
        layer = QA.keystrokeMan.PushNewKeystorkeLayer(transform.name);
        layer.RegisterHandle(InControl.InputControlType.Action1, null, (inputControl) =>
        {
            giftBoxBtn.onClick.Invoke();
        });
    }

    void OnDisable()
    {
        GameController.manager.operatingTipsUI.SetShowState(true);

        QA.keystrokeMan.RemoveLayer(layer);
    }

    void Start()
    {
        giftBoxBtn.onClick.AddListener(() =>
        {
            if (isFirst)
            {
                // Cleared at once, so further clicks or Action1 presses during the one second fade
                // or the dialogs do nothing.
                isFirst = false;
                
                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/Open Tray");

                giftBoxBtn.GetComponent<Image>().DOFade(0f, 1f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    giftBoxBtn.gameObject.SetActiveFast(false);
                    QA.dialogUI.ShowDialog(500506, () =>
                    {
                        // 第三章结束
                        QA.interfaceUIMan.HidePage("ChapterThreeGift");
                        QA.dialogUI.ShowDialog(500507, () =>
                        {
                            Debug.LogError("---------------");
                            QA.msgHub.Publish(new GiftMessage());
                        });
                    });
                });
            }
        });
    }
}
