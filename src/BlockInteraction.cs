/*
 * Fades a blocking image out when a tool is released on it, then runs the stored callback and
 * hides the object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BlockInteraction : ClickableUI{
    public Image interactionImage;
    Util.NoneParamFunction callback;
    public override void ToolUpOperation(ToolInfo toolInfo){
        base.ToolUpOperation(toolInfo);
        QA.taskMan.AddTaskId(300587);
        // The callback and the deactivation both wait for the one-second linear fade to finish.
        interactionImage.DOFade(0,1).SetEase(Ease.Linear).OnComplete(()=> {
            callback?.Invoke();
            this.gameObject.SetActiveFast(false);
        });
    }

    public void SetContent(Util.NoneParamFunction callback=null){
        this.callback = callback;
    }
}
