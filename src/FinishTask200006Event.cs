/*
 * Rings the telephone in scene "102". Start checks for task 10503 without 300207, then rings at
 * once if 300205 is present, or else counts down and adds 300205 before ringing. Finishing 10503
 * later also starts the countdown. Finishing 300207 stops the ring and removes its icon, and other
 * finished tasks map to events or dialogs. The one subscription is made in Awake and dropped in
 * OnDestroy.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TinyMessenger;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinishTask200006Event : MonoBehaviour
{
    private TinyMessageSubscriptionToken token;
    private TinyMessageSubscriptionToken token2;

    /// <summary>
    /// Countdown length in one-second steps used by PreStartRing.
    /// </summary>
    private const int mTime = 10;
    
    void Awake()
    {
        token2 = QA.msgHub.Subscribe<FinishTaskMessage>((m) => {
            switch (m.id)
            {
                case 300085:
                    QA.eventTriggerCtrl.HandleEventWithId("F1");
                    break;
                case 10503:
                    // Started by name, matching the call in Start.
                    StartCoroutine("PreStartRing");
                    break;
                case 300207:
                    StopTelephoneRing();
                    break;
                case 300218:
                    Util.DelayExecuteWithSecondsRealtime(1f, () => {
                        GameController.manager.dialogUI.ShowDialog(500129);
                    });
                    break;
                case 300229:
                    QA.dialogUI.ShowDialog(500167);
                    break;
                case 300257:
                    Debug.LogError("AAAAAAAAAAAAA");
                    QA.eventTriggerCtrl.HandleEventWithId("F43");
                    break;
                default:
                    break;
            }
        });
    }

    void Start()
    {
        var task = GameController.manager.envInfo.curTaskIdList;
        // Any other scene, a missing 10503 or an already present 300207 leaves the phone silent.
        if (SceneManager.GetActiveScene().name == "102"&&task.Contains(10503)&& !task.Contains(300207))
        {
            if (task.Contains(300205))
            {
                RingTelephone();
            }
            else
            {
                StartCoroutine("PreStartRing");
            }
        }
    }

    private IEnumerator PreStartRing()
    {
        int time = 0;
        
        // Each pass waits one second of scaled time, so with mTime at 10 the ring starts after
        // about ten seconds.
        while (time < mTime)
        {
            time++;
            yield return new WaitForSeconds(1);
        }
        // Adds 300205, the task Start checks when choosing between ringing at once and counting
        // down.
        GameController.manager.taskManager.AddTaskId(300205);
        RingTelephone();
    }

    private void StopTelephoneRing()
    {
        SoundManager.instance.StopEffect("Music/0 Prologue/telephoneRing");
        GameObject telephone = GameObject.Find("RingingTelephone");
        // Looks up the same "RingingTelephone" object that RingTelephone used to add the icon.
        QA.showIconMan.RemoveShowIconItem(telephone);
    }

    public void RingTelephone()
    {
        GameObject telephone = GameObject.Find("RingingTelephone");
        //提示
        QA.showIconMan.AddIconItem("Ringing", telephone, true);

        //添加电话铃声
        SoundManager.instance.PlayEffect("Music/0 Prologue/telephoneRing", true, 0f);
        //设置投射器坐标
        SoundManager.instance.ChangeEffectTypeTo3D("Music/0 Prologue/telephoneRing",telephone.transform.position,10,100);
        //设置音量
        SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/telephoneRing", 0.25f, 3f, null, Ease.Linear);
    }


    private void OnDestroy()
    {
        if (token2 != null)
        {
            QA.msgHub.Unsubscribe(token2);
        }
        if (token != null)
        {
            QA.msgHub.Unsubscribe(token);
        }
    }
}
