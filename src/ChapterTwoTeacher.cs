/*
 * Hides this object when it starts, once task 10610 exists.
 */
using UnityEngine;

public class ChapterTwoTeacher : MonoBehaviour
{
    private void Start() {
        if(QA.taskMan.HasTaskId(10610))
        {
            gameObject.SetActiveFast(false);
        }
    }    
}
