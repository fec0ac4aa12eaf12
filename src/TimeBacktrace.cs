/*
 * Records the player's path per scene and later replays it backwards, walking the player from each
 * entry's end point to its start and loading scenes as needed. RecordBacktraceData must be called
 * repeatedly while recording. It adds a point whenever the player has moved more than 5 units,
 * groups points by scene, and reduces a left scene to its first and last points. The backtrace
 * methods stop recording, optionally condense or filter the data, then run BacktracePosition as a
 * coroutine on GameController.manager. That coroutine clears the data, resets isInBacktrace,
 * publishes FinishTimeBacktraceMessage and runs the callback. While isInBacktrace is set,
 * StartRecord and StopRecord do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class TimeBacktraceInfo
{
    public string sceneName;
    public List<JsonVector> positionList = new List<JsonVector>();
}

[Serializable]
public class TimeBacktrace
{
    /// <summary>
    /// One entry per visit to a scene, in visit order. Returning to a scene after leaving it adds a
    /// new entry.
    /// </summary>
    public List<TimeBacktraceInfo> timeBacktraceInfoList = new List<TimeBacktraceInfo>();

    public bool isInBacktrace;
    public bool isInRecord;

    /// <summary>
    /// Entry currently being replayed. The scene-load callback inside the coroutine reads it.
    /// </summary>
    public int index;

    /// <summary>
    /// Position of the last recorded point. It starts at the origin, so the first point is recorded
    /// only once the player is more than 5 units from it.
    /// </summary>
    private Vector3 curPlayerPos = Vector3.zero;

    public void StartRecord()
    {
        if (isInBacktrace)
        {
            return;
        }
        if (isInRecord)
        {
            return;
        }

        isInRecord = true;
    }

    public void StopRecord()
    {
        if (isInBacktrace)
        {
            return;
        }

        isInRecord = false;

        // Stopping discards everything recorded.
        timeBacktraceInfoList.Clear();
    }

    //记录回溯数据
    public void RecordBacktraceData()
    {
        if (!isInRecord)
        {
            return;
        }

        // Points are sampled by distance, not time: one is kept only after more than 5 units of
        // movement since the last.
        if (Vector3.Distance(PlayerControl.instance.transform.position, curPlayerPos) > 5f)
        {
            if (timeBacktraceInfoList.Count > 0)
            {
                var timeBacktraceInfo = timeBacktraceInfoList[timeBacktraceInfoList.Count - 1];

                if (timeBacktraceInfo.sceneName == SceneManager.GetActiveScene().name)
                {
                    timeBacktraceInfo.positionList.Add(new JsonVector(PlayerControl.instance.transform.position));
                }
                else
                {
                    // On leaving a scene, the previous entry shrinks to its first and last points,
                    // since playback only reads positionList[0] and [1].
                    if (timeBacktraceInfo.positionList.Count > 1)
                    {
                        var beginPos = timeBacktraceInfo.positionList[0];
                        var endoPos = timeBacktraceInfo.positionList[timeBacktraceInfo.positionList.Count - 1];
                        timeBacktraceInfo.positionList.Clear();
                        timeBacktraceInfo.positionList.Add(beginPos);
                        timeBacktraceInfo.positionList.Add(endoPos);
                    }

                    var timeBacktraceInfo_1 = new TimeBacktraceInfo();
                    timeBacktraceInfo_1.sceneName = SceneManager.GetActiveScene().name;
                    timeBacktraceInfo_1.positionList.Add(new JsonVector(PlayerControl.instance.transform.position));

                    timeBacktraceInfoList.Add(timeBacktraceInfo_1);
                }
            }
            else
            {
                var timeBacktraceInfo = new TimeBacktraceInfo();
                timeBacktraceInfo.sceneName = SceneManager.GetActiveScene().name;
                timeBacktraceInfo.positionList.Add(new JsonVector(PlayerControl.instance.transform.position));

                timeBacktraceInfoList.Add(timeBacktraceInfo);
            }

            // Updated only when a point is recorded, so the 5-unit threshold is measured from the
            // last kept point.
            curPlayerPos = PlayerControl.instance.transform.position;
        }
    }

    /// <summary>
    /// This overload checks neither isInBacktrace nor the count. With an empty list the coroutine
    /// skips its loop and finishes at once.
    /// </summary>
    public void BacktraceToStartWithDesignatedData(float time = 5f, Util.NoneParamFunction callback = null)
    {
        isInBacktrace = true;
        isInRecord = false;
        GameController.manager.StartCoroutine(BacktracePosition(time, callback));
    }

    //使用所有数据进行回溯
    public void BacktraceToStartWithOrigalData(float time = 20f, Util.NoneParamFunction callback = null)
    {
        if (isInBacktrace)
        {
            return;
        }
        if (!(timeBacktraceInfoList.Count > 0))
        {
            return;
        }

        isInBacktrace = true;
        isInRecord = false;

        // The newest entry's end point becomes the player's present position.
        HandleLastPosition();

        GameController.manager.StartCoroutine(BacktracePosition(time, callback));
    }

    //使用部分数据进行回溯
    public void BacktraceToStartWithDesignatedData(List<string> sceneNameList, float time = 20f, Util.NoneParamFunction callback = null)
    {
        if (isInBacktrace)
        {
            return;
        }
        if (!(timeBacktraceInfoList.Count > 0))
        {
            return;
        }

        isInBacktrace = true;
        isInRecord = false;

        HandleLastPosition();

        // Keeps only the listed scenes. This may remove the last name from the caller's
        // sceneNameList.
        ChooseData(sceneNameList);

        GameController.manager.StartCoroutine(BacktracePosition(time, callback));
    }

    //在完整的回溯数据信息中，从某一数据开始挑选合适数据
    private void ChooseData(List<string> sceneNameList)
    {
        var tempList = new List<TimeBacktraceInfo>();

        TimeBacktraceInfo nowTimeBacktraceInfo = null;

        // If the list ends with the active scene, that scene uses the newest entry (the current
        // visit) instead of its earliest match, and its name is removed from the list.
        if (sceneNameList[sceneNameList.Count - 1] == SceneManager.GetActiveScene().name)
        {
            nowTimeBacktraceInfo = timeBacktraceInfoList[timeBacktraceInfoList.Count - 1];
            sceneNameList.RemoveAt(sceneNameList.Count - 1);
        }

        // Each remaining name takes its first matching entry in record order, and the result
        // follows sceneNameList's order. Recorded A, B, A, C while in C with list [A, C] gives
        // [first A, current C].
        for (int i = 0; i < sceneNameList.Count; i++)
        {
            for (int j = 0; j < timeBacktraceInfoList.Count; j++)
            {
                if (timeBacktraceInfoList[j].sceneName == sceneNameList[i])
                {
                    tempList.Add(timeBacktraceInfoList[j]);
                    break;
                }
            }
        }

        if (nowTimeBacktraceInfo != null)
        {
            tempList.Add(nowTimeBacktraceInfo);
        }

        timeBacktraceInfoList.Clear();

        for (int i = 0; i < tempList.Count; i++)
        {
            timeBacktraceInfoList.Add(tempList[i]);
        }
    }

    private void HandleLastPosition()
    {
        // Needs at least one entry; both callers check the count first.
        var lastTimeBacktraceInfo = timeBacktraceInfoList[timeBacktraceInfoList.Count - 1];

        // An entry with one point is left as is and gets duplicated later in BacktracePosition.
        if (lastTimeBacktraceInfo.positionList.Count > 1)
        {
            var firstPos = lastTimeBacktraceInfo.positionList[0];
            var lastPos = new JsonVector(PlayerControl.instance.transform.position);
            lastTimeBacktraceInfo.positionList.Clear();
            lastTimeBacktraceInfo.positionList.Add(firstPos);
            lastTimeBacktraceInfo.positionList.Add(lastPos);
        }
    }

    //回溯移动函数
    private IEnumerator BacktracePosition(float time, Util.NoneParamFunction callback = null)
    {
        Debug.LogError(timeBacktraceInfoList.Count + "!!!!!");

        var distance = 0f;

        // Total length sums the straight start-to-end distance of each entry. Single-point entries
        // are padded by duplicating the point so index 1 exists.
        for (var i = 0; i < timeBacktraceInfoList.Count; i++)
        {
            if (timeBacktraceInfoList[i].positionList.Count == 1)
            {
                timeBacktraceInfoList[i].positionList.Add(timeBacktraceInfoList[i].positionList[0]);
            }
            distance = distance + Vector3.Distance(timeBacktraceInfoList[i].positionList[0].ToVector3(), timeBacktraceInfoList[i].positionList[1].ToVector3());
        }

        // Speed covers the distance in about time seconds, plus 2, and is never below 20. For
        // example, 300 units over 20 s gives max(17, 20) = 20, and 600 over 20 s gives 32.
        var moveSpeed = Mathf.Max((distance / time) + 2, 20f);

        // The newest entry is replayed first, so the path is walked in reverse.
        for (var i = timeBacktraceInfoList.Count - 1; i >= 0; i--)
        {
            index = i;

            // A scene change shows the black loading overlay, and its callback loads the entry's
            // scene through the index field set just above.
            if (SceneManager.GetActiveScene().name != timeBacktraceInfoList[i].sceneName)
            {
                GameController.manager.sceneLoadingUI.Show(Color.black, () =>
                {
                    QA.sceneLoadMan.LoadScene("", timeBacktraceInfoList[this.index].sceneName);
                    Debug.LogError(timeBacktraceInfoList[this.index].sceneName);
                }, 0.01f);

                // For entries reached by loading a scene, the end point is raised by 1 unit in y.
                timeBacktraceInfoList[index].positionList[1].y = timeBacktraceInfoList[index].positionList[1].y + 1;
            }

            // Waits for the scene, the player instance and its enabled NavMeshAgent before placing
            // the player.
            yield return new WaitUntil(() => SceneManager.GetActiveScene().name == timeBacktraceInfoList[i].sceneName &&
                                             PlayerControl.instance != null && PlayerControl.instance.navMeshAgent.enabled);

            //玩家直接在该位置
            PlayerControl.instance.transform.position = timeBacktraceInfoList[i].positionList[1].ToVector3();

            //播放玩家回溯动作
            PlayerControl.instance.MoveToPos(timeBacktraceInfoList[i].positionList[0].ToVector3());
            PlayerControl.instance.navMeshAgent.speed = moveSpeed;
            // Animation speed scales with moveSpeed relative to the configured walk speed. Twice
            // the walk speed plays at 2.
            PlayerControl.instance.ChangeAnimSpeed(moveSpeed / GameController.manager.baseSetting.playerWalkSpeedHV);

            var startTime = System.DateTime.Now;
            var endPos = timeBacktraceInfoList[i].positionList[0].ToVector3();

            // Moves on within 1 unit of the start point or after 3 wall-clock seconds, whichever
            // comes first, so an unreachable point cannot stall playback.
            yield return new WaitUntil(() =>
            {
                if (Vector3.Distance(PlayerControl.instance.transform.position, endPos) < 1f)
                {
                    return true;
                }
                return (System.DateTime.Now - startTime).TotalSeconds >= 3;
            });
        }

        // Restores normal animation speed, then clears the data and clears the backtrace flag
        // before notifying listeners.
        PlayerControl.instance.ChangeAnimSpeed(1f);

        timeBacktraceInfoList.Clear();

        isInBacktrace = false;

        QA.msgHub.Publish(new FinishTimeBacktraceMessage());

        callback?.Invoke();
    }
}
