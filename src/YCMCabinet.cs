/*
 * A clickable cabinet that, when clicked, adds a task id chosen by the current section, plays a
 * door sound and fades its Image out. Afterwards it deactivates itself unless the operating mode
 * is Console. On enable it hides itself again if the matching task is already recorded.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class YCMCabinet : ClickableUI
{
    public GameObject paper1Obj;
    public GameObject paper2Obj;
    public override void PointerClickDetailOperation()
    {
        // Sections other than 200011 and 200012 add no task, but the sound and the fade still run.
        if (GameController.manager.envInfo.curSection == 200011)
        {
            QA.taskMan.AddTaskId(300555);
        }
        else if (GameController.manager.envInfo.curSection == 200012)
        {
            QA.taskMan.AddTaskId(300557);
        }
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Iron door open");
        GetComponent<Image>().DOFade(0, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            // In Console mode the object stays active, though fully transparent.
            if (GameController.manager.operatingMode != OperatingMode.Console)
            {
                gameObject.SetActiveFast(false);
            }
        });
    }

    void OnEnable()
    {
        if (QA.taskMan.HasTaskId(300555) && GameController.manager.envInfo.curSection == 200011)
        {
            gameObject.SetActiveFast(false);
        }
        else if (QA.taskMan.HasTaskId(300557))
        {
            gameObject.SetActiveFast(false);
        }
    }
}
