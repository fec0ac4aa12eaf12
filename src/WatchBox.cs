/*
 * Controls a box opened by a combination lock. Solving the lock fades the closed box out and the
 * open box in over one second each, and marks the "watchBox" info as opened. Later enables replay
 * the same switch with zero-length fades. Paper clicks and the tip are enabled only once the open
 * box is shown.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class WatchBox : MonoBehaviour {

    public GameObject clickMask;

    public CanvasGroup box;

    public CanvasGroup openBox;

    public Image paperImage;

    public PasswordLockObsolete combinationLock;

    public TipUI tipUI;

    private CommonMidMsgInfo<bool> watchBoxMidMsgInfo;

    private void OnEnable()
    {
        watchBoxMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("watchBox");

        if (watchBoxMidMsgInfo.key)
        {
            SetState();
        }

        tipUI.gameObject.SetActiveFast(watchBoxMidMsgInfo.key);
    }

    void Start ()
    {
        paperImage.raycastTarget = false;

        combinationLock.SetContent(() => 
        {
            SetState(true);
        });
    }
	
    private void SetState(bool firstOpen = false)
    {
        // The mask covers the transition and is removed once the open box finishes fading in.
        clickMask.SetActiveFast(true);

        float time = 0f;

        if (firstOpen)
        {
            time = 1f;

            watchBoxMidMsgInfo.key = true;
        }

        box.DOFade(0f, time).SetEase(Ease.Linear).OnComplete(() =>
        {
            box.gameObject.SetActiveFast(false);

            // Skipped if the sound is already playing.
            if (!SoundManager.instance.IsEffectPlaying("Music/1 ChapterOne/Section 5/box open021"))
            {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/box open021");
            }

            openBox.gameObject.SetActiveFast(true);

            openBox.DOFade(1f, time).OnComplete(() =>
            {
                paperImage.raycastTarget = true;

                tipUI.gameObject.SetActiveFast(true);

                clickMask.SetActiveFast(false);
            });

        });
    }
}
