/*
 * Each frame, snaps this object onto the target's world position, or to local zero once task 10536
 * exists.
 */
using TinyMessenger;
using UnityEngine;

public class BgFollow : MonoBehaviour
{
    public GameObject target;

    private void Update()
    {
        if (QA.taskMan.HasTaskId(10536))
        {
            this.transform.localPosition = Vector3.zero;
        }
        else
        {
            this.transform.position = target.transform.position;
        }
    }
}
