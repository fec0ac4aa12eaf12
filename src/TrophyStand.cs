/*
 * Runs a star-alignment puzzle: the door stays shut until every TrophyStandStar has rotated back
 * to angle index 0. Update polls the stars each frame. On the first frame they all match, it
 * records task 300502, disables star clicks and the handle selection group, then slides and fades
 * the door out before showing the tip UI. When re-enabled after the task exists, it shows the
 * solved state straight away.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TrophyStand : MonoBehaviour
{
    public Image doorImg;
    public TrophyStandStar[] starArr;
    public Transform doorPos0;
    public Transform doorPos1;
    public GameObject handleSelectGroup;
    public GameObject tipUI;

    /// <summary>
    /// Read by each TrophyStandStar before it accepts a click, and cleared once solved.
    /// </summary>
    [HideInInspector] public bool isClickable = true;

    /// <summary>
    /// isSuccess makes the solve sequence run once per component instance, since it is never reset.
    /// </summary>
    private bool isSuccess;

    private void OnEnable()
    {
        if (QA.taskMan.HasTaskId(300502))
        {
            this.doorImg.gameObject.SetActiveFast(false);
        }
        else
        {
            this.doorImg.gameObject.SetActiveFast(true);
            this.doorImg.transform.localPosition = doorPos0.localPosition;
            // The door fades back to full alpha, and the stars are scrambled to non-zero indices,
            // so the puzzle never starts solved.
            doorImg.DOFade(1, 1f);
            for (int i = 0; i < starArr.Length; i++)
            {
                starArr[i].Reset();
            }

        }
        this.handleSelectGroup.SetActiveFast(!QA.taskMan.HasTaskId(300502));
        this.tipUI.SetActiveFast(QA.taskMan.HasTaskId(300502));
    }

    private void Update()
    {
        bool isComplete = true;

        // With an empty starArr this loop finds no mismatch, and the puzzle counts as solved on
        // the first frame.
        for (int i = 0; i < starArr.Length; i++)
        {
            if (starArr[i].angleIndex != 0)
            {
                isComplete = false;
                break;
            }
        }

        if (isComplete && !isSuccess)
        {
            isSuccess = true;
            this.handleSelectGroup.SetActiveFast(false);
            QA.taskMan.AddTaskId(300502);
            isClickable = false;

            this.doorImg.transform.DOLocalMove(doorPos1.localPosition, 2f).SetEase(Ease.Linear);
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/xas4xz5");
            doorImg.DOFade(0, 2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                this.doorImg.gameObject.SetActiveFast(false);
                this.tipUI.SetActiveFast(true);
            });
        }
    }
}
