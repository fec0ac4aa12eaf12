/*
 * Shows one of three object groups, picked each frame from the game controller's current operating
 * mode. Enabling first hides every group. After that, each Update applies the visibility for the
 * current mode. Modes other than Console and Mobile fall back to the standalone group.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChangeOperatingModeObj : MonoBehaviour
{
    public List<GameObject> consoleObjs;
    public List<GameObject> mobileObjs;
    public List<GameObject> standaloneObjs;

    private void OnEnable()
    {
        // All three groups start hidden; the first Update then shows the group for the current
        // mode.
        ChangeState(false, false, false);
    }

    void Update()
    {
        switch (GameController.manager.operatingMode)
        {
            case OperatingMode.Console:
                ChangeState(true, false, false);
                break;
            case OperatingMode.Mobile:
                ChangeState(false, true, false);
                break;
            case OperatingMode.Standalone:
                ChangeState(false, false, true);
                break;
            // Any mode without its own case is shown the same way as Standalone.
            default:
                ChangeState(false, false, true);
                break;
        }
        
    }

    private void ChangeState(bool consoleState, bool mobileState, bool standaloneState)
    {
        // Groups are applied in console, mobile, standalone order, so an object placed in two
        // lists ends with the state of the later list.
        foreach (var item in consoleObjs)
        {
            item.SetActiveFast(consoleState);
        }

        foreach (var item in mobileObjs)
        {
            item.SetActiveFast(mobileState);
        }

        foreach (var item in standaloneObjs)
        {
            item.SetActiveFast(standaloneState);
        }
    }
}
