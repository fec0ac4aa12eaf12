/*
 * Shows the first child only while the environment reports a rainy day.
 */
using UnityEngine;

public class RainObject : MonoBehaviour
{
    private void OnEnable()
    {
        Rain();
    }

    public void Rain()
    {
        transform.GetChild(0).gameObject.SetActiveFast(GameController.manager.envInfo.isInRainyDay);
    }
}
