/*
 * Hides its object on start when the current section is 200005.
 */
using UnityEngine;

/// <summary>
/// 厨房的灯光
/// </summary>
public class KitchenLight : MonoBehaviour
{
    private void Start()
    {
        if (GameController.manager.envInfo.curSection == 200005)
        {
            gameObject.SetActiveFast(false);
        }
    }
}
