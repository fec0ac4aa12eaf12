/*
 * Animates one book in a swap puzzle and turns clicks into swaps. A first click pulls the book out
 * to targetTrans and stores it in BookUI.selectedBookItem, and a second click on the same book
 * pushes it back. A click on a different book pulls that book out and fades both books. It then
 * publishes BookItemMessage so BookUI swaps their sibling order, fades both back in, pushes them
 * home and asks BookUI to check the order. The static isPlayingExchangeTween flag is shared by
 * every book and blocks clicks while any of these tweens run; the exit button is disabled for the
 * same span.
 */
using DG.Tweening;
using UnityEngine;

namespace UI.FiveBook
{
    public class BookItem : ClickableUI
    {
        public CanvasGroup canvasGroup;
        public Transform targetTrans;
        public float fadeTime;
        private Vector3 originPos;
        public static bool isPlayingExchangeTween;

        protected override void Start()
        {
            base.Start();
            // The layout position is captured once for PlayPushTween and RestPosition to return
            // to. Clearing the static selection here keeps a stale pick from being carried into a
            // new load.
            originPos = transform.localPosition;
            BookUI.selectedBookItem = null;
        }

        public void RestPosition()
        {
            transform.localPosition = originPos;
        }

        public void PlayPullTween(Util.NoneParamFunction completeCallback = null)
        {
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/book");
            // SetUpdate(true) makes the tween ignore Time.timeScale, so books still move while
            // time is scaled to zero.
            var t = DOTween.To(() => transform.localPosition, x => transform.localPosition = x, targetTrans.localPosition,
                0.5f).SetUpdate(true);
            t.OnComplete(() =>
            {
                completeCallback?.Invoke();
            });
        }

        public void PlayPushTween(float time, Util.NoneParamFunction completeCallback = null)
        {
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/book1");
            // A time of 0 snaps the book back at once; the swap path uses this for the second
            // book.
            var t = DOTween.To(() => transform.localPosition, x => transform.localPosition = x, originPos, time)
                .SetUpdate(true);
            t.OnComplete(() =>
            {
                completeCallback?.Invoke();
            });
        }

        public void PlayFadeInTween(Util.NoneParamFunction completeCallback = null)
        {
            var t = DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 1.0f, fadeTime);
            t.SetUpdate(true);
            t.OnComplete(() =>
            {
                completeCallback?.Invoke();
            });
        }

        public void PlayFadeOutTween(Util.NoneParamFunction completeCallback = null)
        {
            var t = DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 0.0f, fadeTime);
            t.SetUpdate(true);
            t.OnComplete(() =>
            {
                completeCallback?.Invoke();
            });
        }

        public override void PointerClickDetailOperation()
        {
            base.PointerClickDetailOperation();
            // Once the puzzle is solved, clicks do nothing.
            if (BookUI.isCorrect)
            {
                return;
            }

            if (isPlayingExchangeTween)
            {
                return;
            }

            if (BookUI.selectedBookItem == null)
            {
                BookUI.selectedBookItem = this;
                isPlayingExchangeTween = true;
                QA.interfaceUIMan.SetExitState(false, null);
                PlayPullTween(()=>
                {
                    isPlayingExchangeTween = false;
                    QA.interfaceUIMan.SetExitState(true, null);
                });
            }else if (BookUI.selectedBookItem == this)
            {
                BookUI.selectedBookItem = null;
                isPlayingExchangeTween = true;
                QA.interfaceUIMan.SetExitState(false, null);
                PlayPushTween(0.5f,()=>
                {
                    isPlayingExchangeTween = false;
                    QA.interfaceUIMan.SetExitState(true, null);
                });
            }
            else
            {
                // In the swap path selectedBookItem still holds the first book until the final
                // callback clears it. BookUI's BookItemMessage handler reads it to find the
                // partner.
                isPlayingExchangeTween = true;
                QA.interfaceUIMan.SetExitState(false, null);
                PlayPullTween(() =>
                {
                    BookUI.selectedBookItem.PlayFadeOutTween();
                    PlayFadeOutTween(()=>
                    {
                        QA.msgHub.Publish(new BookItemMessage(this));
                        // The fade-in starts 0.05 s after the swap is published, while both books
                        // are still at alpha 0.
                        Util.DelayExecuteWithSecond(0.05f, () =>
                        {
                            // Only the first book's chain carries the completion work. This book
                            // fades in and snaps home with no callback, so the exchange ends when
                            // the first book's 0.5 s push ends.
                            BookUI.selectedBookItem.PlayFadeInTween(()=>
                            {
                                BookUI.selectedBookItem.PlayPushTween(0.5f,() =>
                                {
                                    BookUI.selectedBookItem = null;
                                    isPlayingExchangeTween = false;
                                    QA.interfaceUIMan.SetExitState(true, null);
                                    QA.msgHub.Publish(new BookUICheckOrderMessage());
                                });
                            });
                            PlayFadeInTween();
                            PlayPushTween(0);
                        });
                    });
                });
            }
        }
    }
}
