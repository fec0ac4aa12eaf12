/*
 * Each frame, picks which bag and system prompt icons to show for the current operating mode and
 * fills the Action1 hold indicator. The console icons and the standalone system icon appear only
 * while no interface page is stacked, and the standalone bag icon shows whenever the mode is
 * standalone.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class BackpackAndTipsUI : MonoBehaviour
{
    public GameObject standaloneBagImage;
    public GameObject consoleBagImage;
    public GameObject standaloneSystemImage;
    public GameObject consoleSystemImage;
    public Image AImage;
    void Update()
    {
        standaloneBagImage.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Standalone);
        consoleBagImage.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console && QA.interfaceUIMan.activePageStack.Count <= 0);

        standaloneSystemImage.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Standalone && QA.interfaceUIMan.activePageStack.Count <= 0);
        consoleSystemImage.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console && QA.interfaceUIMan.activePageStack.Count <= 0);

        // A zero time means Action1 is not held; otherwise it is the press time, so the fill grows
        // with real time, e.g. 1 s after pressing gives (1)/2 = 0.5, reaching full at 2 s.
        float time = GameUI.instance.layer.GetHandlePressClickTime(InputControlType.Action1);
        if(!Mathf.Approximately(time, 0))
        {
            AImage.fillAmount = (Time.realtimeSinceStartup - time) / 2f;
        }
        else
        {
            AImage.fillAmount = 0;
        }
    }
}
