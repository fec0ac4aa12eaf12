/*
 * Runs a one-shot fall-and-get-up QTE when the player enters this trigger. StartQTE stops
 * auto-moving, plays ZCYrunfell and slides the player 14.5 units right over 0.8 seconds. When that
 * finishes, it shows the alternating-press LoopClickQTEUI and starts ZCYup. QTE progress limits
 * how far ZCYup may play, and success lets it finish to 70% of its length before auto-running
 * resumes.
 */
using DG.Tweening;
using Spine;
using UnityEngine;

public class EventA8LoopClickQTETrigger : MonoBehaviour
{
    private LoopClickQTEUI loopClickQTEUI;
    private bool isCompleted;

    // 动画结束/中途替换时事件不会回调，所以用TrackEntry自己处理
    // 说明：http://zh.esotericsoftware.com/spine-events#AnimationState-events
    private TrackEntry animTrackEntry;
    private float animDuration;

    private void StartQTE()
    {
        isCompleted = true;
        EventA8ChaseZDS.instance.isZCYFallDown = true;

        PlayerControl.instance.isAnimPlaying = true;
        PlayerControl.instance.StopAutoMove();
        PlayerControl.instance.SetAnimation("ZCYrunfell", false);
        PlayerControl.instance.transform.DOLocalMoveX(PlayerControl.instance.transform.localPosition.x + 14.5f, 0.8f);

        Util.Vibrate(0.5f, 0.3f);

        animTrackEntry = PlayerControl.instance.playerAnimControl.animationState.GetCurrent(0);
        // The Show callbacks read the animTrackEntry field when they run, so after the
        // reassignment below they act on the ZCYup entry, not the fall entry.
        animTrackEntry.Complete += trackEntry =>
        {
            loopClickQTEUI = QA.qteUI.loopClickQTEUI.GetComponent<LoopClickQTEUI>();
            loopClickQTEUI.Show(1.4f, 100,
                () =>
                {
                    float startTime = animTrackEntry.AnimationEnd;
                    float endTime = PlayerControl.instance.playerAnimControl.animationState.Data.SkeletonData.FindAnimation("ZCYup").Duration * 0.7f;
                    // Tweens the playable end from where progress left it to endTime over endTime
                    // minus startTime seconds, one second per second of animation; e.g. from 1.0
                    // to 1.4 takes 0.4 s.
                    DOTween.To(() => animTrackEntry.AnimationEnd, x =>
                    {
                        animTrackEntry.AnimationEnd = x;
                    }, endTime, endTime - startTime).OnComplete(
                        () =>
                        {
                            PlayerControl.instance.StartAutoMove(new Vector2(1f, 0));
                            PlayerControl.instance.isAnimPlaying = false;

                            EventA8ChaseZDS.instance.isZCYFallDown = false;
                        });
                },
                (t) =>
                {
                    // Progress t runs from 0 to 100; e.g. if ZCYup lasts 2 s, animDuration is 1.4
                    // and t = 50 lets the animation play up to 0.7 s.
                    animTrackEntry.AnimationEnd = animDuration * (t / 100);
                });

            PlayerControl.instance.SetAnimation("ZCYup", false);
            animTrackEntry = PlayerControl.instance.playerAnimControl.animationState.GetCurrent(0);
            animDuration = PlayerControl.instance.playerAnimControl.animationState.Data.SkeletonData
                .FindAnimation("ZCYup").Duration * 0.7f;
        };
    }

    public void OnTriggerEnter(Collider other)
    {
        if (PlayerControl.instance.gameObject == other.gameObject && !isCompleted)
        {
            StartQTE();
        }
    }
}
