/*
 * On each enable, picks the success or failure image by whether task 10536 exists, and hides the
 * forward trash object once task 300644 exists.
 */
using UnityEngine;

public class Day05Trash : MonoBehaviour
{
    public GameObject unSuccessImage;
    public GameObject successImage;
    public GameObject trashForwardObj;

    private void OnEnable()
    {
        bool success = QA.taskMan.HasTaskId(10536);
        unSuccessImage.SetActiveFast(!success);
        successImage.SetActiveFast(success);
        trashForwardObj.SetActiveFast(!QA.taskMan.HasTaskId(300644));
    }
}
