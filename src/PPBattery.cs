/*
 * Clicking hides the battery, shows two tips one after the other, then adds task 300400.
 */
using Cysharp.Threading.Tasks;

public class PPBattery : ClickableUI
{
    public async override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();
        gameObject.SetActiveFast(false);
        await QA.dialogUI.AsyncShowTip("100004_common_181");
        await QA.dialogUI.AsyncShowTip("100004_common_182");
        QA.taskMan.AddTaskId(300400);
    }
}
