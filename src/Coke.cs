/*
 * Handles a click on the cola unless task 300331 already exists. It plays a sound, records the
 * feedback task, hides every cola image and fades out the other image. It then flies the article
 * into the backpack and shows any extra tip text when it arrives. It also hides the table cola and
 * records that model's state as false.
 */
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using TinyMessenger;
using UnityEngine;
using UnityEngine.UI;

public class Coke : ClickableUI {
    public List<Image> cokeImageList = new List<Image>();
    public Image shaoMaiImage;

    public override void PointerClickDetailOperation(){
        if(QA.taskMan.HasTaskId(300331))return;
        //喝可乐的音效
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/Coffee Mugs 01");
        ArticleBaseInfo info = QA.articleMan.articleBaseInfoDict[id];
        ArticleFeedbackInfo feedbackInfo = QA.articleMan.GetCurFeedback(id);
        if(feedbackInfo.taskId != 0)
            QA.taskMan.AddTaskId(feedbackInfo.taskId);

        //关闭所有的可乐
        for (int i = 0; i< cokeImageList.Count;i++){
            cokeImageList[i].gameObject.SetActiveFast(false);
        }

        shaoMaiImage.DOFade(0, 1);
        // feedbackInfo.extra is parsed as an integer for the second argument, so it must hold
        // digits only or int.Parse throws.
        Util.MoveToBackpack(info.gameObject.transform, int.Parse(feedbackInfo.extra), true, ()=>{
            //物品消失
            GameObjectExtension.SetActiveFast(info.gameObject, false);
            if(feedbackInfo.extraTextIds !=null && feedbackInfo.extraTextIds.Count > 0){
                QA.dialogUI.ShowTip(feedbackInfo.extraTextIds);
            }
        });
        //根基物品 Tableware102 控制餐桌上的可乐
        GameObject.Find("Tableware102").transform.GetChild(0).gameObject.SetActiveFast(false);
        GameController.manager.envInfo.RegisterModelState("Tableware102", false);
    }
}
