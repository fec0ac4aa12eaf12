/*
 * Assembles a scoop from two parts, one for each tool. Tool 1200050 records task 300527 and fades
 * in the top half; tool 1200051 records task 300529 and fades in the bottom half. After each fade
 * the callback checks both tasks. Once both exist, the halves are swapped for the whole scoop,
 * which fades out after one second and then publishes UseScoopMessage.
 */
using DG.Tweening;
using Spine.Unity;
using TinyMessenger;
using UnityEngine;
using UnityEngine.UI;

public class Scoop : ClickableUI {
    public Image topImage;
    public Image bottomImage;
    //完整铲子
    public Image scoopImage;
    public Image outlineImage;
    protected override void Start(){
        base.Start();
        //这些图片是使用铲子后显示的
        topImage.DOFade((QA.taskMan.HasTaskId(300527))?1:0, 0f);
        bottomImage.DOFade((QA.taskMan.HasTaskId(300529))?1:0, 0f);
        scoopImage.gameObject.SetActiveFast(false);
    }

    public override void ToolUpOperation(ToolInfo toolInfo){
        base.ToolUpOperation(toolInfo);
        Util.NoneParamFunction callback = ()=>{
            
            if(QA.taskMan.HasTaskId(300527) && QA.taskMan.HasTaskId(300529)){
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/On board rope");
                outlineImage.enabled=false;
                scoopImage.gameObject.SetActiveFast(true);
                topImage.gameObject.SetActiveFast(false);
                bottomImage.gameObject.SetActiveFast(false);
                //get scoop
                Util.DelayExecuteWithSecond(1f, ()=>{
                    scoopImage.DOFade(0, 1f).OnComplete(()=>{
                        QA.msgHub.Publish(new UseScoopMessage());
                    });
                });
            }
            
        };
        if(toolInfo.id == 1200050){
            QA.taskMan.AddTaskId(300527);
            topImage.DOFade(1, 1f).OnComplete(()=>{
                callback?.Invoke();
            });
        }else if(toolInfo.id == 1200051){
            QA.taskMan.AddTaskId(300529);
            bottomImage.DOFade(1, 1f).OnComplete(()=>{
                callback?.Invoke();
            });
        }
        
    }
}
