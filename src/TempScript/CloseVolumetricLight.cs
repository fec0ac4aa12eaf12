/*
 * Deactivates its GameObject in Start when GameController.manager.isCoreGraphics is true, logging
 * an error first.
 */
using UnityEngine;

namespace TempScript
{
    public class CloseVolumetricLight : MonoBehaviour
    {
        void Start()
        {
            if (GameController.manager.isCoreGraphics)
            {
                Debug.LogError("因为是核显，所以关闭体积光");
                this.gameObject.SetActiveFast(false);
            }
        }
    }
}
