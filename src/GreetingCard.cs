/*
 * Moves the greeting card onto its target and unlocks the game machine the first time its own
 * detail view is hidden, remembering this in the "greetingCard" flag. The HideDetailMessage
 * handler tweens the card there over 0.38 s, then makes the machine clickable and shows dialog
 * 500293, while also starting footstep sounds, adding task 300594 and refreshing the tip UI. Once
 * the flag is set, the handler does nothing and each later enable places the card at the target at
 * once.
 */
using System;
using DG.Tweening;
using TinyMessenger;
using UnityEngine;
using UnityEngine.UI;

public class GreetingCard : ClickableUI
{
    public Transform target;
    public Image gameMachine;

    private CommonMidMsgInfo<bool> greetingCardMidMsgInfo;
    private TinyMessageSubscriptionToken token;

    private void OnEnable()
    {
        greetingCardMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("greetingCard");
        token = QA.msgHub.Subscribe<HideDetailMessage>(m =>
        {
            if (m.articleId == id)
            {
                if (greetingCardMidMsgInfo.key) return;
                DOTween.To(()=> gameObject.transform.localPosition,x=>gameObject.transform.localPosition=x,target.transform.localPosition,0.38f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    gameMachine.raycastTarget = true;
                    QA.dialogUI.ShowDialog(500293);
                });
                Util.LoopExecuteWithSeconds(2f, 3, () =>
                {
                    // Random.Range with int bounds excludes the upper bound, so footstep variants
                    // 1 to 5 are picked.
                    SoundManager.instance.PlayEffect(
                        $"Music/6 FootStep/1 ChapterOne/ZCHfootstepshome1/ZCHfootstepshome{UnityEngine.Random.Range(1, 6)}");
                    greetingCardMidMsgInfo.key = true;
                });
                QA.taskMan.AddTaskId(300594);
                QA.msgHub.Publish(new RefreshTipUIMessage());
            }
        });
        if (greetingCardMidMsgInfo.key)
        {
            transform.position = target.position;
            gameMachine.raycastTarget = true;
        }
    }

    private void OnDisable()
    {
        // A new subscription is made on every enable, so it is released on every disable to keep
        // only one handler live.
        QA.msgHub.Unsubscribe(token);
    }
}
