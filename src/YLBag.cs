/*
 * Until task 300439 is recorded, enabling this finds its base UI layer, sets that layer's exit
 * state to false and hides the operating tips.
 */
using UnityEngine;

public class YLBag : MonoBehaviour
{
    private KeystrokeLayer layer;

    private void OnEnable()
    {
        if (!QA.taskMan.HasTaskId(300439))
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            QA.interfaceUIMan.SetExitState(false, layer);
            GameController.manager.operatingTipsUI.SetShowState(false);
        }
    }
}
