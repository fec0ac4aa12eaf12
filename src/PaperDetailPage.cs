/*
 * A clickable element that listens for a HideDetailMessage carrying its own id, then plays a
 * sound, fades its Image out and reports the article as used. Clicks on ids 800529 or 800530 also
 * add a matching task id.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TinyMessenger;
using UnityEngine.EventSystems;

public class PaperDetailPage : ClickableUI
{
    private TinyMessageSubscriptionToken token;
    protected override void Start()
    {
        base.Start();
        // The token is kept so that OnDestroy can release this subscription.
        token = QA.msgHub.Subscribe<HideDetailMessage>(m =>
        {
            if (m.articleId == id)
            {
                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/The sound of rubbing paper");
                GetComponent<Image>().DOFade(0, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    // The article is reported as used only after the half-second fade completes.
                    GameController.manager.envInfo.HandleUsed(800337, id);
                });
            }
        });
    }
    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();
        // Base click handling always runs first. Other ids add no task.
        if (id == 800529)
        {
            QA.taskMan.AddTaskId(300552);
        }
        else if (id == 800530)
        {
            QA.taskMan.AddTaskId(300554);
        }
    }

    void OnDestroy()
    {
        QA.msgHub.Unsubscribe(token);
    }
}
