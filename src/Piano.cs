/*
 * Runs a piano puzzle. Each key reports its index, the presses are collected into a string, and a
 * matching run of keys slides the bezel to its target and records task 300558. The solved flag is
 * stored in the shared piano info so OnEnable can restore the moved bezel.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Piano : MonoBehaviour
{
    public GameObject bezel;
    public Transform target;
    public GameObject handleSelectGroup;
    public GameObject tipUI;
    public List<PianoKeyItem> pianoKeyItemList = new List<PianoKeyItem>();

    private string corAnswer = "03475";
    private CommonMidMsgInfo<bool> pianoMidMsgInfo;
    private string curAnswer;
    private string[] stringList;
    private void OnEnable()
    {
        pianoMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("piano");
        if (pianoMidMsgInfo.key)
        {
            bezel.transform.localPosition = target.transform.localPosition;
        }
        handleSelectGroup.SetActiveFast(!QA.taskMan.HasTaskId(300559));
    }

    private void Start()
    {
        for (int i = 0; i < pianoKeyItemList.Count; i++)
        {
            pianoKeyItemList[i].SetContent(
            (index) =>
                {
                    // Pressing 0 starts a new comma-separated segment. curAnswer starts null, and
                    // null + ",0" gives ",0". For example, keys 2,0,3,4,7,5 build "2,03475", which
                    // splits into "2" and "03475", and the second part matches.
                    if (index.ToString() == "0")
                    {
                        curAnswer += ",0";
                    }
                    else
                    {
                        curAnswer += index.ToString();
                    }
                    
                    stringList =curAnswer.Split(',');
                    for (int j = 0; j < stringList.Length; j++)
                    {
                        if (stringList[j] == corAnswer)
                        {
                            pianoMidMsgInfo.key = true;
                            QA.interfaceUIMan.SetExitState(false);
                            // The 0.38 s delay equals the key's own press lock in PianoKeyItem;
                            // after it the bezel slides.
                            Util.DelayExecuteWithSecond(0.38f, () =>
                            {
                                SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/Piano chute");
                                DOTween.To(
                                    () => bezel.transform.localPosition,
                                    x => bezel.transform.localPosition = x,
                                    target.localPosition, 0.68f).SetEase(Ease.Linear).OnComplete(() =>
                                {
                                    // When the 0.68 s slide completes, this records the task,
                                    // hides the handle group and lifts the exit block set above.
                                    QA.taskMan.AddTaskId(300558);
                                    handleSelectGroup.SetActiveFast(false);
                                    QA.interfaceUIMan.SetExitState(true);
                                });
                            });
                        }
                    }
                }
                );
        }
    }

    private void Update()
    {
        // The tip shows between solving the piano (300558) and task 300559.
        tipUI.SetActiveFast(QA.taskMan.HasTaskId(300558) && !QA.taskMan.HasTaskId(300559));
    }
}
