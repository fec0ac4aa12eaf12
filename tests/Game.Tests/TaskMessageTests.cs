/*
 * Tests the task manager reached through QA, working against a fresh GameController per test.
 * Adding a task id records it in envInfo.curTaskIdList and publishes a FinishTaskMessage through
 * msgHub, and tasks whose conditions are all met are added along with the last of them. Dispose
 * destroys the controller so the next test builds its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TaskMessageTests : IDisposable
{
    /// <summary>
    /// NewController first destroys any GameController left by an earlier test.
    /// </summary>
    private readonly GameController controller = TestGame.NewController();

    public void Dispose()
    {
        UnityEngine.Object.DestroyImmediate(controller.gameObject);
    }

    [Fact]
    public void FinishedTaskReachesSubscriberUntilUnsubscribed()
    {
        var finished = new List<int>();
        var token = QA.msgHub.Subscribe<FinishTaskMessage>(m => finished.Add(m.id));

        QA.taskMan.AddTaskId(300118);
        // A repeated id is ignored: it gives no second message and no second list entry.
        QA.taskMan.AddTaskId(300118);
        QA.msgHub.Unsubscribe<FinishTaskMessage>(token);
        // After unsubscribing, the id is still recorded but no longer delivered.
        QA.taskMan.AddTaskId(300124);

        Assert.Equal(new[] { 300118 }, finished);
        Assert.Equal(new[] { 300118, 300124 }, controller.envInfo.curTaskIdList);
        Assert.True(QA.taskMan.HasTaskId(300124));
        Assert.False(QA.taskMan.HasTaskId(0));
    }

    [Fact]
    public void TaskWhoseConditionsAreAllDoneIsAddedWithThem()
    {
        // The conditions 9001 and 9002 are separated by an empty segment.
        TaskInfo unlocked = TaskInfo.CreateTaskInfo(new PelmeVio.DataClass.Task
        {
            id = 9003, conditions = "9001;;9002", tagTaskConditions = "", finished_text_ids = ""
        });
        QA.taskMan.hasConditionTaskInfoDict.Add(unlocked.id, unlocked);
        var finished = new List<int>();
        QA.msgHub.Subscribe<FinishTaskMessage>(m => finished.Add(m.id));

        QA.taskMan.AddTaskId(9001);
        // With only one of its two conditions done, 9003 stays locked.
        Assert.False(QA.taskMan.HasTaskId(9003));
        QA.taskMan.AddTaskId(9002);

        Assert.Equal(new[] { 9001, 9002, 9003 }, finished);
    }

    [Fact]
    public void RemovingFromATaskRollsProgressBack()
    {
        controller.envInfo.curTaskIdList.AddRange(new[] { 1, 2, 3, 4 });

        // Removing from 3 drops what follows it: [1,2,3,4] becomes [1,2,3]; with includeCurrent,
        // removing from 2 drops 2 itself too, leaving [1].
        QA.taskMan.RemoveTaskFromId(3);
        Assert.Equal(new[] { 1, 2, 3 }, controller.envInfo.curTaskIdList);
        QA.taskMan.RemoveTaskFromId(2, includeCurrent: true);
        Assert.Equal(new[] { 1 }, controller.envInfo.curTaskIdList);
    }
}
