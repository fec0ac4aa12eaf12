/*
 * On screens wider than 1.8:1, such as 2560x1080 at 2.37, the canvas scaler matches height and the
 * game controller records that width is not matched.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasResizer : MonoBehaviour
{
    void Start()
    {
        if (Screen.width / (float)Screen.height > 1.8f)
        {
            GetComponent<CanvasScaler>().matchWidthOrHeight = 1;
            GameController.manager.uiMatchWidth = false;
        }
    }
}
