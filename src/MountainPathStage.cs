/*
 * Runs one stage of a mountain-path choice. Init walks mountainZCY across this panel in timed legs
 * and slows time while the choice UI is shown, then ClimbMountain takes the down or up route and
 * tells MountainPath to advance or reset. Each leg lasts distance divided by speed, so the
 * character moves at a steady 600 units per second of scaled time. ChooseDirection, called from
 * outside during the slowed leg, writes curDir, which ClimbMountain reads afterwards. Update
 * scrolls the panel so the character does not run past viewPos.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

public class MountainPathStage : MonoBehaviour
{
    [Header("通用")]
    public MountainPath mountainPath;
    public GameObject mountainZCY;

    public Transform viewPos;

    [Header("关卡位置")]
    public Transform startPos;
    public Transform choosePos0;
    public Transform choosePos1;
    public Transform downPos;
    public Transform upPos0;
    public Transform upPos1;

    [Header("参数")]
    public int correctDir;

    private RectTransform rectTrans;
    private int curDir;
    private float speed = 600;

    private void Awake()
    {
        rectTrans = GetComponent<RectTransform>();
    }

    public async void Init()
    {
        gameObject.SetActiveFast(true);

        // Starts on the wrong direction, so if the choice leg ends without a ChooseDirection call
        // the stage fails; with correctDir 0 this gives 1. It assumes correctDir is 0 or 1.
        curDir = 1 - correctDir;

        rectTrans.anchoredPosition = Vector2.zero;
        mountainZCY.transform.SetParent(transform, true);
        mountainZCY.transform.SetSiblingIndex(2);

        mountainZCY.transform.localPosition = startPos.localPosition;
        // Duration is distance over speed, so a 1200-unit gap takes 1200 / 600 = 2 seconds.
        await mountainZCY.transform
            .DOLocalMove(
                choosePos0.localPosition,
                Vector3.Distance(mountainZCY.transform.localPosition, choosePos0.localPosition) / speed
            )
            .SetEase(Ease.Linear);

        // DOTween tweens use scaled time by default, so at 0.1 the next leg runs ten times slower
        // and gives the player time to choose; ChooseDirection brings back full speed early.
        Time.timeScale = 0.1f;
        mountainPath.ShowChooseUI();

        await mountainZCY.transform
            .DOLocalMove(
                choosePos1.localPosition,
                Vector3.Distance(mountainZCY.transform.localPosition, choosePos1.localPosition) / speed
            )
            .SetEase(Ease.Linear);

        // Restores normal time in case no choice was made during the leg.
        Time.timeScale = 1;
        mountainPath.HideChooseUI();

        ClimbMountain();
    }

    void Update()
    {
        Vector3 screenPoint = Util.GetRelativePositionInUI(transform.GetComponent<RectTransform>(), viewPos);

        if (mountainZCY.transform.localPosition.x > screenPoint.x)
        {
            // Stops scrolling once the panel has moved far enough. With Screen.width 1920 and a
            // 3000-wide rect, scrolling stops when anchoredPosition.x reaches -1080, because
            // |-1080 - 1920| = 3000.
            if (Mathf.Abs(rectTrans.anchoredPosition.x - Screen.width) >= rectTrans.rect.width)
            {
                return;
            }
            // Moves the panel left by how far the character has passed the view point; a character
            // at x 350 with the point at 300 shifts it 50 left.
            rectTrans.anchoredPosition = new Vector2(
                rectTrans.anchoredPosition.x - (mountainZCY.transform.localPosition.x - screenPoint.x),
                rectTrans.anchoredPosition.y
            );
        }
    }

    public void ChooseDirection(int value)
    {
        curDir = value;
        Time.timeScale = 1;
    }

    private async void ClimbMountain()
    {
        // Only 0 takes the single-leg down route; any other value takes the two-leg up route.
        if (curDir == 0)
        {
            await mountainZCY.transform
                .DOLocalMove(
                    downPos.localPosition,
                    Vector3.Distance(mountainZCY.transform.localPosition, downPos.localPosition) / speed
                )
                .SetEase(Ease.Linear);
        }
        else
        {
            // Changes the character's draw order among the panel's children before it climbs.
            mountainZCY.transform.SetSiblingIndex(1);
            await mountainZCY.transform
                .DOLocalMove(
                    upPos0.localPosition,
                    Vector3.Distance(mountainZCY.transform.localPosition, upPos0.localPosition) / speed
                )
                .SetEase(Ease.Linear);

            await mountainZCY.transform
                .DOLocalMove(
                    upPos1.localPosition,
                    Vector3.Distance(mountainZCY.transform.localPosition, upPos1.localPosition) / speed
                )
                .SetEase(Ease.Linear);
        }

        if (curDir == correctDir)
        {
            mountainPath.NextStage();
        }
        else
        {
            mountainPath.ResetStage();
        }
    }
}
