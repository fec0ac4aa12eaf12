/*
 * Lets the player shake the wooden part loose from the ship model by clicking it or by pressing
 * the controller's Action1 button, which invokes the same click. The shake is skipped once task
 * 300264 exists. The animation records that task before it moves the part into the backpack as
 * tool 1200050. In scene 106 the repaired model replaces the broken one. Disabling the object
 * there records a task and shows a dialog that grants tool 1200102.
 */
using DG.Tweening;
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class ShipModelDay05 : MonoBehaviour {
    public GameObject badShipModel;
    public GameObject repairShipModel;
    public Transform woodRT;
    public RectTransform rt;
    public Button clickButton;
    public Image consoleTipImage;
    KeystrokeLayer layer;
    //结束旋转角度
    Vector3 finalRotation = new Vector3(0, 0, -25.366f);
    void OnEnable(){
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "106"){
            repairShipModel.SetActiveFast(true);
            badShipModel.SetActiveFast(false);
        }
        //检验是否支持遥控器
        Util.DelayExecuteByMono(this, ()=>{
            layer = KeystrokeManager.FindBaseUILayer(this.transform);
            layer.RegisterHandle(InControl.InputControlType.Action1, null, (InControl.InputControl inputControl)=>{
                //模拟点击event
                clickButton.onClick.Invoke();
            });
        }, ()=>{
            return KeystrokeManager.FindBaseUILayer(this.transform) != null;
        });
        
    }

    void Start(){
        clickButton.onClick.AddListener(PlayAnimation);
    }

    /// <summary>
    /// The console hint shows only in Console operating mode, and it stays hidden once task 300264
    /// exists.
    /// </summary>
    void Update(){
        if(GameController.manager.taskManager.HasTaskId(300264)){
            consoleTipImage.gameObject.SetActiveFast(false);
            return;
        }
        consoleTipImage.gameObject.SetActiveFast(GameController.manager.operatingMode==OperatingMode.Console);
    }

    //摇晃飞船的坞上部件
    private void PlayAnimation(){
        if(GameController.manager.taskManager.HasTaskId(300264))return;
        clickButton.interactable = false;
        Sequence seq = DG.Tweening.DOTween.Sequence();
        // The anchored position is used as the base for the anchored-position offsets.
        Vector2 srcPos = rt.anchoredPosition;
        int pulsetimes = 8;
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/Ship model cracking");
        // Seven pulses of 0.2 seconds each, for i from 1 to 7, with alternating sign. The integer
        // Random.Range excludes 6, so each axis moves 3 to 5 units.
        for (int i = 1; i < pulsetimes; i++){
            int flag = i % 2 == 0 ? 1 : -1;
            Vector2 temp = new Vector2(srcPos.x + UnityEngine.Random.Range(3, 6) * flag, srcPos.y + UnityEngine.Random.Range(3, 6) * flag);
            seq.Append(rt.DOAnchorPos(temp, 0.2f).SetEase(Ease.Linear));
        }
        // The rotation is appended after the shake, so the part turns only after every pulse has
        // played.
        seq.Append(woodRT.DORotate(finalRotation, 1f).OnComplete(()=>{
            Transform srcTrans = woodRT.gameObject.transform;
            Transform targetTrans = GameUI.instance.toolUI.moveTargetImage.transform;
            GameController.manager.taskManager.AddTaskId(300264);
            Util.MoveToBackpack(srcTrans, 1200050);
        }));
        seq.Play();
        
        
    }

    void OnDisable(){
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name=="106"){
            QA.taskMan.AddTaskId(300526);
            QA.dialogUI.ShowDialog(500606, ()=>{
                DataUtil.AddTool(1200102);
            }); 
        }
    }
}
