/*
 * Drives a two-dial signal puzzle. Each dial click turns its button a fifth of a turn. When the
 * turn ends, the click updates the left or right value, their sum in CurValue and a shared click
 * counter, then invokes the callback set through SetContent. UpdateUI is called from outside with
 * the current stage: it writes the sum into that stage's top text and passes through ShowContent
 * to CheckTipState. When the counter reaches a randomly drawn target, CheckTipState flashes the
 * screen and briefly shows either the stage tip or a random child of one TV, blocking clicks
 * meanwhile.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.Events;
using TinyMessenger;

/// <summary>
/// 唱片机
/// </summary>
public class DVDBtn : MonoBehaviour
{
    [Header("无信号界面")]
    public GameObject nosignalObj;
    [Header("雪花屏")]
    public GameObject snowflakesObj;

    [Header("提示界面")]
    public GameObject tipObj1;
    public GameObject tipObj2;
    public GameObject tipObj3;
    public List<GameObject> tVList;

    [Header("左右按钮")]
    public Button leftBtn;
    public Button rightBtn;

    [Header("当前旋转的数据")]
    public Text topText1;
    public Text topText2;
    public Text topText3;

    [Header("按钮是否可点击")]
    public bool canClick;

    [Header("渐隐渐显")]
    public Image tVClose;

    /// <summary>
    /// leftValue steps 0,1,2,3,4 and then back to 0; rightValue steps 0,3,6,9,12 and then back to
    /// 0, so their sum in curValue ranges from 0 to 16.
    /// </summary>
    private int leftValue;
    private int rightValue;
    /// <summary>
    /// Target click count at which CheckTipState fires; it starts at 1 in Start and is then redrawn
    /// from 1 to 4, never equal to the previous target.
    /// </summary>
    private int randomValue;
    private int tVRandom; //是哪个TV
    /// <summary>
    /// False until the first tip is shown; until then ShowContent skips the no-signal and snow
    /// screens and CheckTipState forces the tip branch.
    /// </summary>
    private bool showFirstTip;

    /// <summary>
    /// Counts clicks from either dial, cycling 1,2,3,4,1; it starts at 0, so the first click yields
    /// 1 and matches the initial target.
    /// </summary>
    private int countValue;
    private int curValue;
    public int CurValue
    {
        get
        {
            return curValue;
        }
    }

    UnityAction callback;
    UnityAction tipsCallBack;

    /// <summary>
    /// Shared by both dials, so only one rotation can run at a time; it is cleared when a click
    /// starts and set back when the tween completes.
    /// </summary>
    bool isAnimation = true;

    /// <summary>
    /// Marks whether stage One (index 1) or stage Two (index 2) has been shown once; the other
    /// indexes are unused here.
    /// </summary>
    bool[] isNewsShow = new bool[4];

    /// <summary>
    /// Reveals the top text belonging to the given stage; stage Three has no text and is ignored.
    /// </summary>
    public void SetState(NewDVDStatus status)
    {
        switch (status)
        {
            case NewDVDStatus.None:
                topText1.gameObject.SetActive(true);
                break;
            case NewDVDStatus.One:
                topText2.gameObject.SetActive(true);
                break;
            case NewDVDStatus.Two:
                topText3.gameObject.SetActive(true);
                break;
        }
    }

    void Start()
    {
        countValue = 0;
        randomValue = 1;
                

        leftBtn.onClick.AddListener(() =>
        {
            if (isAnimation && canClick)
            {
                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/XINhao");
                isAnimation = false;
                // Adds -72 degrees over one second, so five clicks make a full turn; the values
                // change only when the tween completes.
                leftBtn.transform.DOLocalRotate(new Vector3(0, 0, -72), 1, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() =>
                {
                    isAnimation = true;
                    // Example: four clicks give 4, and the fifth wraps to 0.
                    leftValue += 1;
                    if (leftValue > 4)
                    {
                        leftValue = 0;
                    }


                    countValue += 1;
                    if (countValue > 4)
                    {
                        countValue = 1;
                    }

                    // Example: left at 2 and right at 9 (three right clicks) gives 11.
                    curValue = leftValue + rightValue;
                    callback?.Invoke();
                });
            }
        });

        rightBtn.onClick.AddListener(() =>
        {
            if (isAnimation && canClick)
            {
                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/XINhao");
                isAnimation = false;
                rightBtn.transform.DOLocalRotate(new Vector3(0, 0, -72), 1, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() =>
                {
                    isAnimation = true;
                    // The right dial steps by 3 through 0,3,6,9,12, and a fifth click wraps to 0.
                    rightValue += 3;
                    if (rightValue > 12)
                    {
                        rightValue = 0;
                    }

                    countValue += 1;
                    if (countValue > 4)
                    {
                        countValue = 1;
                    }

                    curValue = leftValue + rightValue;
                    callback?.Invoke();
                });
            }
        });
    }

    public void SetContent(UnityAction callback, UnityAction tipcallback)
    {
        this.callback = callback;
        tipsCallBack = tipcallback;
    }

    /// <summary>
    /// Writes the current sum into the stage's top text and then runs the tip check through
    /// ShowContent; stage Three clears every screen and tip instead.
    /// </summary>
    public void UpdateUI(NewDVDStatus status)
    {

        switch (status)
        {
            case NewDVDStatus.None:
                topText1.text = curValue.ToString();
                ShowContent(tipObj1);
                break;
            case NewDVDStatus.One:
                tipObj1.SetActiveFast(false);
                topText2.text = curValue.ToString();

                // The first time stage One is reached, the no-signal and snow screens are cleared
                // and the tip check waits one second; later updates run it at once.
                if (!isNewsShow[1])
                {
                    isNewsShow[1] = true;
                    nosignalObj.SetActiveFast(false);
                    SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 4/No signal");
                    snowflakesObj.SetActiveFast(false);
                    Util.DelayExecuteWithSecond(1f, () =>
                    {
                        ShowContent(tipObj2);
                    });                    
                }
                else
                {
                    ShowContent(tipObj2);
                }
                break;
            case NewDVDStatus.Two:
                tipObj1.SetActiveFast(false);
                tipObj2.SetActiveFast(false);
                topText3.text = curValue.ToString();
                if (!isNewsShow[2])
                {
                    isNewsShow[2] = true;
                    nosignalObj.SetActiveFast(false);
                    SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 4/No signal");
                    snowflakesObj.SetActiveFast(false);
                    Util.DelayExecuteWithSecond(1f, () =>
                    {
                        ShowContent(tipObj3);
                    });
                }
                else
                {
                    ShowContent(tipObj3);
                }
                break;
            // Final stage: stops the no-signal sound and hides both screens and all three tips,
            // without checking for a new tip.
            case NewDVDStatus.Three:
                snowflakesObj.SetActiveFast(false);
                nosignalObj.SetActiveFast(false);
                SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 4/No signal");
                tipObj1.SetActiveFast(false);
                tipObj2.SetActiveFast(false);
                tipObj3.SetActiveFast(false);
                break;
        }
    }

    /// <summary>
    /// With both dials at 0, the no-signal screen and its sound are shown; any other combination
    /// shows the snow screen instead.
    /// </summary>
    private void ShowContent(GameObject tipObj)
    {      
        if (showFirstTip)
        {
            if (leftValue == 0 && rightValue == 0)
            {
                nosignalObj.SetActiveFast(true);
                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 4/No signal");
                snowflakesObj.SetActiveFast(false);
            }
            else
            {
                nosignalObj.SetActiveFast(false);
                SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 4/No signal");
                snowflakesObj.SetActiveFast(true);
            }
        }        
        CheckTipState(tipObj);
    }

    private void CheckTipState(GameObject tipObj)
    {
        // Fires only when the click count equals the target. Example: with target 1, the first
        // click fires, and a newly drawn target such as 3 then fires when the counter next reaches
        // 3.
        if (countValue != randomValue)
            return;

        // Redraws the target from 1 to 4, since the integer Random.Range excludes its upper bound,
        // and loops until it differs from the previous target.
        int temp = randomValue;
        randomValue = Random.Range(1, 5);
        while (randomValue == temp)
        {
            randomValue = Random.Range(1, 5);
        }

        // Chooses 0 or 1 with equal chance; the first tip ever shown is forced to 1.
        int state = Random.Range(0, 2);
        if (!showFirstTip)
        {
            state = 1;
            showFirstTip = true;
        }

        //state 为0 时是TV为小鸡时的提示动画
        //为 1 时是tips提示的动画
        //1 = 显示提示 0 = TV动画小鸡
        if (state == 1)
        {
            // Clicks stay blocked from here until the content is hidden again, 0.9 seconds later.
            canClick = false;
            var seq = DOTween.Sequence();
            
            // The cover image turns opaque and then transparent, 0.1 seconds each. The content
            // appears at 0.2 seconds, once the flash is over, and the same sequence is played
            // again when the content hides.
            var fadeIn = tVClose.DOColor(new Color(1, 1, 1, 1), 0.1f);
            var fadeOut = tVClose.DOColor(new Color(1, 1, 1, 0), 0.1f);
            seq.Append(fadeIn).Append(fadeOut);
            
            seq.PlayForward();
            
            Util.DelayExecuteWithSecond(0.2f, () =>
            {
                tipObj.SetActiveFast(true);
                Util.DelayExecuteWithSecond(0.7f, () =>
                {
                    tipObj.SetActiveFast(false);
                    seq.PlayForward();
                    canClick = true;
                    // Only the tip branch reports back through tipsCallBack; the TV branch does
                    // not.
                    tipsCallBack?.Invoke();
                });
            });
        }
        else
        {
            //随机一个TV
            int temp2 = tVRandom;
            // Picks a TV from 0 to 4 that differs from the last one, so tVList must hold at least
            // five entries.
            tVRandom = Random.Range(0, 5);
            while (tVRandom == temp2)
            {
                tVRandom = Random.Range(0, 5);
            }

            //随机TV一个小孩
            int randChildValue = Random.Range(0, tVList[tVRandom].transform.childCount);

            canClick = false;
            var seq = DOTween.Sequence();
            
            var fadeIn = tVClose.DOColor(new Color(1, 1, 1, 1), 0.1f);
            var fadeOut = tVClose.DOColor(new Color(1, 1, 1, 0), 0.1f);
            seq.Append(fadeIn).Append(fadeOut);
            
            seq.PlayForward();
            Util.DelayExecuteWithSecond(0.2f, () =>
            {
                // Shows the chosen child for 0.7 seconds, with the same flash before and after as
                // in the tip branch.
                tVList[tVRandom].transform.GetChild(randChildValue).gameObject.SetActiveFast(true);
                Util.DelayExecuteWithSecond(0.7f, () =>
                {
                    tVList[tVRandom].transform.GetChild(randChildValue).gameObject.SetActiveFast(false);
                    seq.PlayForward();
                    canClick = true;
                });
            });
        }
    }
}
