/*
 * Freezes player movement while the panel is enabled and shows the keyboard guide in Standalone
 * mode or the handle guide in Console mode; disabling restores movement and hides both guides.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OperationTeachingUI : MonoBehaviour
{
    public GameObject keyboardGo;
    public GameObject handleGo;
    void OnEnable()
    {
        GameController.manager.disablePlayerMove = true;
        keyboardGo.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Standalone);
        handleGo.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console);
    }

    void OnDisable()
    {
        GameController.manager.disablePlayerMove = false;
        keyboardGo.SetActiveFast(false);
        handleGo.SetActiveFast(false);
    }

}
