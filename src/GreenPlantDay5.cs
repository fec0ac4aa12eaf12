/*
 * Plays the dig-out sequence for the potted pepper tree. A saved flag under the key greenPlant
 * records that digging happened. The scoop message sets this flag, locks the exit and runs the
 * animation. On later enables the tree jumps straight to its raised position, and the key object
 * shows until task 300214 exists. Gaining tool 1200038 unlocks the exit and records that task.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TinyMessenger;

public class GreenPlantDay5 : ClickableUI{
    public Image soilNormal;
    public RectTransform pepperWoodRT; //辣椒树盆栽
    public GameObject keyObj;
    public Image shovelImage;
    TinyMessageSubscriptionToken token;
    TinyMessageSubscriptionToken token2;
    private Animation shovelAnimation;
    CommonMidMsgInfo<bool> greenPlantMidMsgInfo;
    void Awake(){
        token= QA.msgHub.Subscribe<RefreshToolMessage>((m)=>{
            if(DataUtil.HasTool(1200038)){
                QA.interfaceUIMan.SetExitState(true);
                //当获取到工具铲子时给个线索
                GameController.manager.taskManager.AddTaskId(300214);
            }
        }); 
        token2 = QA.msgHub.Subscribe<UseScoopMessage>(m=> {
            // greenPlantMidMsgInfo is loaded in OnEnable, so this message relies on the object
            // having been enabled at least once.
            greenPlantMidMsgInfo.key = true;
            QA.interfaceUIMan.SetExitState(false);
            PlayAnimation();
        });
        shovelAnimation = shovelImage.GetComponent<Animation>();
        shovelAnimation.Stop();
    }

    private void OnDestroy(){
        QA.msgHub.Unsubscribe(token);
        QA.msgHub.Unsubscribe(token2);
    }

    void OnEnable(){
        greenPlantMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("greenPlant");
        if(greenPlantMidMsgInfo.key){
            //已经种过植物
            Tween tween = pepperWoodRT.DOAnchorPos(new Vector2(pepperWoodRT.anchoredPosition.x, 435), 0f);
            keyObj.SetActiveFast(!QA.taskMan.HasTaskId(300214));
        }
    }

    //play tree jitter and shake
    private void PlayAnimation(){
        shovelImage.DOFade(1, 0.3f).SetEase(Ease.Linear).OnComplete(()=>{
            shovelAnimation.Play();
        });
        soilNormal.DOFade(0, 2f).SetEase(Ease.Linear).OnComplete(()=>{
            shovelAnimation.Stop();
            shovelImage.DOFade(0, 0.8f).SetEase(Ease.Linear);
            //胡椒树拔成功
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/Pluck vegetables");
            Sequence seq = DG.Tweening.DOTween.Sequence();
            Vector2 srcPos = pepperWoodRT.anchoredPosition;
            // Five wobble steps of 0.4 seconds each, with the sign alternating from -1. The
            // integer Random.Range excludes its upper bound, so each axis offset is 0 or 1.
            for (int idx = 1; idx < 6; idx++){
                int flag = idx % 2 == 0 ? 1 : -1;
                Vector2 temp = new Vector2(srcPos.x + Random.Range(0, 2) * flag, srcPos.y + Random.Range(0, 2) * flag);
                seq.Append(pepperWoodRT.DOAnchorPos(temp, 0.4f).SetEase(Ease.Linear));
            }
            // anchoredPosition is read while the sequence is being built, before the wobble plays,
            // so the tree rises to 435 on its starting x.
            seq.Append(pepperWoodRT.DOAnchorPos(new Vector2(pepperWoodRT.anchoredPosition.x, 435), 2f)).OnComplete(()=>{
                GameController.manager.taskManager.AddTaskId(300220);
                QA.dialogUI.ShowTip("100002_common_249",()=>{
                    QA.msgHub.Publish(new RefreshTipUIMessage());
                });
            });
            seq.Play();
        });
    }
}
