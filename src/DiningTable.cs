/*
 * Decides what the dining table shows from the section and task progress, and locks the exit while
 * breakfast is on it. A message subscription reacts to finished tasks by reopening the exit. For
 * some tasks this happens only after a dialog, or after a one-second delay followed by a scripted
 * event. Releasing a tool on the table shows the second breakfast item and locks the exit again.
 * The subscription is dropped in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using TinyMessenger;
using System;

public class DiningTable : ClickableUI {
    public List<GameObject> breakfastList = new List<GameObject>();
    private TinyMessageSubscriptionToken token;
    public GameObject schedule;
    public GameObject coke;
    protected override void Start(){
        base.Start();
        HideFoodObj();
        int curSection = GameController.manager.envInfo.curSection;
        // Sections 200001 and 200002 always show the first breakfast with the exit locked. Section
        // 200004 does so only until task 10313 exists; after that the cola shows while neither
        // task 300309 nor tool 1200056 is present. Any other section leaves the table empty.
        switch(curSection){
            case 200001:
            case 200002:
                breakfastList[0].SetActiveFast(true);
                QA.interfaceUIMan.SetExitState(false);
                break;
            case 200004:
                if(!QA.taskMan.HasTaskId(10313)){
                    breakfastList[0].SetActiveFast(true);
                    QA.interfaceUIMan.SetExitState(false);
                }else if(!QA.taskMan.HasTaskId(300309) && !DataUtil.HasTool(1200056)){
                    //尚未打开冰箱，展示餐桌可乐
                    coke.SetActiveFast(true);
                }
                break;
        }
        // Each listed task id unlocks the exit, and ids not listed do nothing. Task 300191 also
        // records task 300250 once its delay ends.
        token = QA.msgHub.Subscribe<FinishTaskMessage>(m=>{
            switch(m.id){
                case 300137:
                    QA.dialogUI.ShowDialog(500059, ()=>{
                        QA.interfaceUIMan.SetExitState(true);
                    });
                    break;
                case 300155:
                    Util.DelayExecuteWithSecond(1, ()=>{
                        QA.interfaceUIMan.SetExitState(true);
                        QA.eventTriggerCtrl.HandleEventWithId("C14");
                    });
                    break;
                case 300172:
                    Util.DelayExecuteWithSecond(1, ()=>{
                        QA.interfaceUIMan.SetExitState(true);
                        QA.eventTriggerCtrl.HandleEventWithId("D9");
                    });
                    break;
                case 300191:
                    Util.DelayExecuteWithSecond(1, ()=>{
                        QA.interfaceUIMan.SetExitState(true);
                        QA.eventTriggerCtrl.HandleEventWithId("E13");
                        QA.taskMan.AddTaskId(300250);
                    });
                    break;
                case 300228:
                    QA.interfaceUIMan.SetExitState(true);
                    break;
                default:break;
            }
        });
    }

    /// <summary>
    /// Repeats the cola test from section 200004 on every enable without checking the section,
    /// because Start runs only once.
    /// </summary>
    void OnEnable(){
        //从来没有打开过冰箱时展示可乐
        if(QA.taskMan.HasTaskId(10313) && !QA.taskMan.HasTaskId(300309) && !DataUtil.HasTool(1200056)){
            HideFoodObj();
            coke.SetActiveFast(true);
        }
    }

    private void HideFoodObj(){
        for (int i = 0; i < breakfastList.Count; i++){
            breakfastList[i].SetActiveFast(false);
        }
    }

    void OnDisable(){
        // The section is read half a second after the table is disabled. Only section 200001 shows
        // the dialog, and closing it starts the background music and sets its volume.
        Util.DelayExecuteWithSecond(0.5f, ()=>{
            if(GameController.manager.envInfo.curSection == 200001){
                QA.dialogUI.ShowDialog(500180, ()=>{
                    SoundManager.instance.PlayMusic("Music/5 Background/fox", 0);
                    SoundManager.instance.ChangeMusicVolume(1f, 2);
                });
            }
        });
    }

    public override void ToolUpOperation(ToolInfo toolInfo){
        base.ToolUpOperation(toolInfo);
        //放在桌子上的声音
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 4/ Put it on the table");
        QA.interfaceUIMan.SetExitState(false);
        // breakfastList needs at least two entries here.
        breakfastList[1].SetActiveFast(true);
        QA.taskMan.AddTaskId(300604);
    }

    void OnDestroy(){
        QA.msgHub.Unsubscribe(token);
    }
}
