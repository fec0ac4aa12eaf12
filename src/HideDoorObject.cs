using UnityEngine;

public class HideDoorObject : ClickableObject
{
    /// <summary>
    /// Only does anything while task 10808 is active: then it finishes task 300363.
    /// </summary>
    public override void PointerClickDetailOperation()
    {
        if (QA.taskMan.HasTaskId(10808))
        {
            QA.taskMan.AddTaskId(300363);
        }
    }
}
