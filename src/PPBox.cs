/*
 * On each enable, resets the CanvasGroup to fully visible and clickable. It then shows the open
 * interior if task 300453 exists, which PPBoxPassword adds on solving, and the closed box
 * otherwise.
 */
using UnityEngine;

public class PPBox : MonoBehaviour
{
    public GameObject boxInside;
    public GameObject boxClose;

    private CanvasGroup canvasGroup;

    private void OnEnable()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;
        if(QA.taskMan.HasTaskId(300453))
        {
            boxInside.SetActiveFast(true);
            boxClose.SetActiveFast(false);
        }
        else
        {
            boxInside.SetActiveFast(false);
            boxClose.SetActiveFast(true);
        }
    }
}
