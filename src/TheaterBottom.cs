/*
 * Drives the theater's bottom panel. Its open button does nothing until task 300567 is held. A
 * finish-task subscription shows the click prompt once that task completes. Opening hides the
 * button and the prompt and starts CheckOrder, which disables exit, lights the green lamp, and
 * after a delay scrolls and locks the view before publishing TheatherMessage. OnDestroy releases
 * the subscription token from Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TinyMessenger;
public class TheaterBottom : MonoBehaviour
{
    public List<TheaterTapeItem> tapeItemList = new List<TheaterTapeItem>();
    public Button openBtn;
    public Image greenLight;
    public Image redLight;
    public GameObject toClickObj;
    public ScrollRect scrollRect;
    private TinyMessageSubscriptionToken token;

    void Start()
    {
        openBtn.onClick.AddListener(delegate ()
        {
            if (!QA.taskMan.HasTaskId(300567)) return;
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/Mojuopen");
            openBtn.gameObject.SetActiveFast(false);
            toClickObj.SetActiveFast(false);
            CheckOrder();
        });
        token = QA.msgHub.Subscribe((FinishTaskMessage m) =>
        {
            if(m.id == 300567)
            {
                toClickObj.gameObject.SetActiveFast(true);
            }
        });
    }
    private void CheckOrder()
    {
        QA.interfaceUIMan.SetExitState(false);
        greenLight.gameObject.SetActiveFast(true);
        Util.DelayExecuteWithSecond(1.5f, () => {
            // After the 1.5 s delay, the scroll's vertical normalized position is tweened to 0.8
            // over 1.38 s.
            DOTween.To(() => scrollRect.verticalNormalizedPosition, x => scrollRect.verticalNormalizedPosition = x, 0.8f, 1.38f).OnComplete(()=> {
                // Scrolling is locked only once the tween completes, so the message is published
                // with the view at its final position.
                scrollRect.vertical = false;
                scrollRect.GetComponent<TheaterScrollView>().enabled = false;
                QA.msgHub.Publish(new TheatherMessage());
            });
        });
    }

    private void OnDestroy()
    {
        QA.msgHub.Unsubscribe(token);
    }
}
