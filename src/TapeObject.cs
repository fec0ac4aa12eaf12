/*
 * Clickable tape that, on its first accepted click, shows the ChapterTwoTapeTangle page, waits 0.5
 * s on the FixedUpdate loop and then runs the base click. A ZCY tape ignores clicks until task
 * 300494 exists.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;

public class TapeObject : ClickableUI
{
    private bool isClickable=true;
    public TapeType tapeType;
    protected override void Start()
    {
        base.Start();
        isClickable=true;
    }
    public async override void PointerClickDetailOperation()
    {
        // This task check runs before isClickable, so a rejected ZCY click does not use up the
        // single allowed click.
        if(tapeType==TapeType.ZCY&&!QA.taskMan.HasTaskId(300494))
        {
            return;
        }
        if(!isClickable)
        {
            return;
        }
        // The flag is cleared before awaiting, so clicks during the page or the delay are ignored.
        // Nothing here sets it back to true.
        isClickable=false;
        await QA.interfaceUIMan.AsyncShowPage("ChapterTwoTapeTangle");
        await UniTask.Delay(TimeSpan.FromSeconds(0.5),false,PlayerLoopTiming.FixedUpdate);
        base.PointerClickDetailOperation();   
    }
}
