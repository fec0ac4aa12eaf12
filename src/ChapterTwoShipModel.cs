/*
 * On enable, passes Util.DelayExecuteByMono an action that turns the interface exit state off,
 * together with a condition that KeystrokeManager finds a base UI layer for this transform.
 */
using UnityEngine;

public class ChapterTwoShipModel : MonoBehaviour
{
    #region Callback

    private void OnEnable()
    {
        Util.DelayExecuteByMono(this, () =>
        {
            QA.interfaceUIMan.SetExitState(false);
        }, () =>
        {
            return KeystrokeManager.FindBaseUILayer(transform) != null;
        });
    }

    #endregion
}
