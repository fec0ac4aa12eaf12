/*
 * A drawer that stays locked until task 300421 exists. Until then, a click opens the
 * "ChapterThreeXJLocker" page instead of moving it. Once unlocked, it toggles like DrawerInteract
 * but tracks task 300578.
 */
using UnityEngine;

public class XJDrawerInteract : DrawerInteract
{
    /// <summary>
    /// The base click handling is not called, so none of the base class's task ids are touched
    /// here.
    /// </summary>
    public override void PointerClickDetailOperation()
    {
        if (QA.taskMan.HasTaskId(300421))
        {
            if (isOpen)
            {
                Close();
                QA.taskMan.RemoveTask(300578);
            }
            else
            {
                SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/s5a1");
                Open();
                QA.taskMan.AddTaskId(300578);
                QA.msgHub.Publish(new RefreshTipUIMessage());
            }
        }
        else
        {
            QA.interfaceUIMan.ShowPage("ChapterThreeXJLocker");
        }
    }

    /// <summary>
    /// Close returns at once when the drawer is not open, so this is harmless for a closed drawer.
    /// </summary>
    private void OnDisable()
    {
        Close();
        QA.taskMan.RemoveTask(300578);
    }
}
