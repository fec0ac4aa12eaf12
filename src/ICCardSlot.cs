/*
 * Plays an insert sound when a tool is released on this element, then invokes whatever callback
 * SetContent last stored, if there is one.
 */
using UnityEngine;

public class ICCardSlot : ClickableUI
{
    private Util.NoneParamFunction callback;
    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/fiure55");
        callback?.Invoke();
    }

    public void SetContent(Util.NoneParamFunction callback = null)
    {
        this.callback = callback;
    }
}
