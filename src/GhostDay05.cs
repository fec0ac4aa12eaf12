/*
 * Shows a ghost sprite in response to ShowGhostMessage; it subscribes in Awake and unsubscribes in
 * OnDestroy. The sprite follows each message's isShow, and a show whose times is 3 also plays a
 * pass with thunder and a pooled LightningSimulator.
 */
using DG.Tweening;
using TinyMessenger;
using UnityEngine;

public class GhostDay05 : MonoBehaviour
{
    public Transform move1Transform;
    public Transform move2Transform;
    
    public SpriteRenderer spriteRender;
    
    private TinyMessageSubscriptionToken token;

    private bool isFistMove = false;
    
    private void Awake()
    {
        token = QA.msgHub.Subscribe<ShowGhostMessage>(ShowGhostMessage);
        spriteRender.enabled = false;
    }

    private void ShowGhostMessage(ShowGhostMessage m)
    {
        // Consecutive shows alternate: the first sets the flag true, the next false, the third
        // true again. Any hide sets it false, so only alternating shows get past the return below.
        isFistMove = !isFistMove && m.isShow;
        spriteRender.enabled = m.isShow;
        
        if (!isFistMove)
        {
            return;
        }
        
        if (m.isShow)
        {
            spriteRender.DOFade(1,0);
            if (m.times == 3)
            {
                // Fades to 0, then jumps to 0.2 and rises to 0.6 over 0.5 s; after 3 s it fades
                // out over 1.5 s and deactivates.
                spriteRender.DOFade(0,0.01f).OnComplete(() =>
                {
                    //开核灯闪电笔记过程中，月七从天花板经过
                    spriteRender.DOFade(0.2f,0);
                    gameObject.SetActiveFast(true);
                    spriteRender.DOFade(0.6f,0.5f).SetEase(Ease.Linear);
                });
                ObjectPool.instance.GetItem("LightningSimulator");
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/dalei3");
                Util.DelayExecuteWithSecondsRealtime(3, () =>
                {
                    spriteRender.DOFade(0f,1.5f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        gameObject.SetActiveFast(false);
                    });
                });
            }
        }
        else
        {
            spriteRender.DOFade(0,0);
            spriteRender.enabled = false;
        }
    }

    private void OnDestroy()
    {
        QA.msgHub.Unsubscribe(token);
    }
}
