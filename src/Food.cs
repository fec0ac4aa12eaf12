/*
 * Lets a food item be eaten one image per click. Each accepted click fades out and hides the next
 * image and plays an eat or drink sound. It then runs follow-ups chosen by id, stage and current
 * section. A static timer in Update gates clicks, so after any food is eaten every Food waits 2
 * seconds. Eating the last image registers the feedback task for this id and counts bitter gourd
 * eats toward an achievement.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class Food:ClickableUI
{
    public List<Image> foodImageList=new List<Image>();
    /// <summary>
    /// Static, so the cooldown is shared by all Food instances. It starts at 2 so the first click
    /// is accepted at once.
    /// </summary>
    private static float curTime=2f;
    private float intervalTime = 2f;
    public Image bgImage;
    /// <summary>
    /// Index of the next image to eat. Once it reaches Count, clicks only run the base handler and
    /// hide the mom object.
    /// </summary>
    private int foodState;
    private bool canContinuousClick=false;

    private BitterGourdMidMsgInfo bitterGourdInfo;
    private void OnEnable()
    {
        // Re-read by key on each enable.
        bitterGourdInfo=DataUtil.GetMidMsgInfo<BitterGourdMidMsgInfo>("bitterGourd");
    }
    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();
        // Runs on every click, including clicks the cooldown rejects.
        if (MomController.instance != null)
            MomController.instance.gameObject.SetActiveFast(false);
        if (foodState < foodImageList.Count && canContinuousClick)
        {
            if (foodState == foodImageList.Count - 1)
            {
                // Resetting to 0 starts the shared 2 s cooldown.
                curTime = 0;
                PlayeEffect();
                PlayEatEffect(foodState, () =>
                {
                    QA.taskMan.AddTaskId(QA.articleMan.GetCurFeedback(this.id).taskId);
                });
                if (this.id == 800207 && GameController.manager.envInfo.curSection == 200005)
                {
                    bitterGourdInfo.eatCount++;
                }
                if (this.id == 800207 && GameController.manager.envInfo.curSection == 200006)
                {
                    bitterGourdInfo.eatCount++;
                }

                // The count lives in the shared info object, so the two eats can come from
                // different sections.
                if (bitterGourdInfo.eatCount >= 2)
                {
                    GameController.manager.steamAchi.UnlockAchievements("Tummy of Steel");
                }
            }
            else
            {
                curTime = 0;
                PlayeEffect();
                PlayEatEffect(foodState, () =>
                {
                    // This callback runs after the 0.3 s fade, when foodState++ has already run.
                    // So foodState here is the next stage: eating image 0 makes these checks see
                    // 1.
                    if (this.id == 800052 && foodState == 1 && GameController.manager.envInfo.curSection == 200001)
                    {
                        QA.dialogUI.ShowDialog(500224);
                    }
                    if (this.id == 800053 && foodState == 1 && GameController.manager.envInfo.curSection == 200001)
                        QA.dialogUI.ShowDialog(500058);
                    if (this.id == 800053 && foodState == 1 && GameController.manager.envInfo.curSection == 200002)
                        QA.dialogUI.ShowDialog(500071);
                    if (this.id == 800052 && foodState == 2 && GameController.manager.envInfo.curSection == 200004)
                        QA.dialogUI.ShowDialog(500088);
                    if (this.id == 800053 && foodState == 1 && GameController.manager.envInfo.curSection == 200004)
                        QA.dialogUI.ShowDialog(500089);
                    if(this.id == 800207 && foodState == 1 && GameController.manager.envInfo.curSection == 200005)
                        QA.dialogUI.ShowDialog(500106);
                });
            }
            foodState++;
        }
    }

    void PlayEatEffect(int index,Util.NoneParamFunction callback =null)
    {
        // SetUpdate(true) runs the fade in unscaled time, while the click cooldown in Update uses
        // scaled deltaTime.
        DOTween.ToAlpha(() => foodImageList[index].color, x => foodImageList[index].color = x, 0, 0.3f)
            .SetUpdate(true)
            .OnComplete(() =>
            {
                foodImageList[index].gameObject.SetActiveFast(false);
                if (callback != null)
                    callback();
            });
    }
        
    private void Update()
    {
        // Scaled time accumulates here. A click at curTime 1.5 is rejected, and one at 2.0 or
        // later is accepted.
        curTime += Time.deltaTime;
        if (curTime >= intervalTime)
        {
            canContinuousClick = true;
        }
        else
        {
            canContinuousClick = false;
        }
        
    }

    private void PlayeEffect()
    {
        // Food id 800053 plays the drink clip; every other id plays the eat clip.
        if(this.id==800053)
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/drink", false, 0.5f);
        else
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/eat", false, 0.5f);
    }
}
