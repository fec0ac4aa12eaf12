/*
 * Shows obj at start only when task 300232 is already recorded.
 */
using UnityEngine;

public class Event43 : MonoBehaviour
{
    public GameObject obj;

    private void Start()
    {
        if (QA.taskMan.HasTaskId(300232))
        {
            obj.SetActiveFast(true);
        }
    }
}
