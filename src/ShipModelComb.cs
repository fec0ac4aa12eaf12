/*
 * Combines two ship-model parts when either one is dropped on the other, ids 800212 and 800214.
 * The matching tool is removed, the source image fades out and the combined image fades in. One
 * second later both part tools are removed, the selection is cleared, the exit is unlocked and the
 * combined image flies into the backpack as tool 1200052.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShipModelComb : ClickableUI{
    public Image combImage;
    public Image sourceImage;
    public override void ToolUpOperation(ToolInfo toolInfo){
        if(id==800212 && toolInfo.articleBaseId == 800214 || id==800214 && toolInfo.articleBaseId == 800212){
            QA.interfaceUIMan.SetExitState(false);
            if(id==800214){
                DataUtil.RemoveTool(1200050);
            }else if(id == 800212){
                DataUtil.RemoveTool(1200051);
            }
            sourceImage.DOFade(0, 1.5f).SetEase(Ease.Linear);
            combImage.DOFade(1, 2.5f).SetEase(Ease.Linear).OnComplete(()=>{
                Util.DelayExecuteWithSecond(1f, ()=>{
                    Transform moveTrans = combImage.gameObject.transform;
                    DataUtil.RemoveTool(1200050);
                    DataUtil.RemoveTool(1200051);
                    ToolUI.selectedItem = null;
                    QA.interfaceUIMan.SetExitState(true);
                    Util.MoveToBackpack(moveTrans, 1200052);
                });
            });
        }
    }

    protected override bool OwnTool(ArticleBaseInfo info){
       return false;
    }
}
