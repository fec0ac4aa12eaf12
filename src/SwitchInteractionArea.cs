/*
 * Handles a tool dropped on the area: it plays a sound, marks the tool's article as used for this
 * id, shows a tip, then calls the callback stored by SetContent.
 */
using UnityEngine;

public class SwitchInteractionArea : ClickableUI
{
	Util.IntParamFunction callback;
    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Install console buttons");
        int articleBaseId = QA.toolMan.toolInfoDict[toolInfo.id].articleBaseId;
        GameController.manager.envInfo.HandleUsed(id, articleBaseId, true);
        QA.dialogUI.ShowTip("100004_game_10");
        callback?.Invoke(id);
    }

    /// <summary>
    /// Replaces any earlier callback; passing nothing clears it.
    /// </summary>
    public void SetContent(Util.IntParamFunction callback=null)
    {
	    this.callback = callback;
    }
}
