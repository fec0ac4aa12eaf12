using UnityEngine;

public class HideDoorObject : ClickableObject
{
    /// <summary>
    /// Only does anything while task 10808 is active.
    /// </summary>
    public override void PointerClickDetailOperation()
    {
        if (QA.taskMan.HasTaskId(10808))
        {
            QA.taskMan.HasTaskId(300363);
        }
    }
}
