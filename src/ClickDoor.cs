/*
 * Clicking shows the loading screen and, from its callback, waits 2 seconds before loading the
 * scene collection named by sceneIdCollection.
 */
using UnityEngine;
using TinyMessenger;
using DG.Tweening;
using InControl;

public class ClickDoor : ClickableObject
{
    [Tooltip("要进入的场景的id")]
    public string sceneIdCollection;

    public override void PointerClickDetailOperation()
    {
        GameController.manager.sceneLoadingUI.Show(() =>
        {
            Util.DelayExecuteWithSecond(2, () =>
            {
                QA.sceneLoadMan.LoadScene("", sceneIdCollection);
            });
        });
    }
}
