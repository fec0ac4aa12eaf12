/*
 * On the first trigger entry after task 10507 exists and while 10535 does not, sets start on every
 * listed umbrella and adds task 10535. That task keeps later entries and later loads from
 * repeating it.
 */
using System.Collections.Generic;
using UnityEngine;

/*
    任务10535：第5天，雨伞坠地
    雨伞触发器
*/
public class Day05UmbrellaTrigger : MonoBehaviour
{
    public List<Day05Umbrella> umbrellas;
    private bool isFinished;

    private void Start()
    {
        if (QA.taskMan.HasTaskId(10535))
        {
            isFinished = true;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (isFinished)
        {
            return;
        }
        
        if (!QA.taskMan.HasTaskId(10507) || QA.taskMan.HasTaskId(10535))
        {
            return;
        }

        // Set before the loop so further entries in this scene return early.
        isFinished = true;
        for (int i = 0; i < umbrellas.Count; i++)
        {
            umbrellas[i].start = true;
        }
        
        QA.taskMan.AddTaskId(10535);
    }
}
