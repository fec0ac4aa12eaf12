/*
 * Drives the telephone close-up: picking up the handset answers the call, and a later task state
 * shows handprints to wipe instead. On enable, task 300309 selects the handprint view with exit
 * blocked; otherwise the pilot lamp blinks in an endless sequence tagged "twinkle". Clicking the
 * handset, unless the current section's blocking task exists, adds the article's feedback task,
 * fades the handset out, stops the ring and removes the telephone check script. Finishing one of
 * seven listed call tasks hangs up by fading the handset back in, and disabling after three wiped
 * handprints fires event D15.
 */
using System.Collections.Generic;
using DG.Tweening;
using InControl;
using TinyMessenger;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Handset : ClickableUI
{
    public Image handsetImage;
    public Image telephoneWireImage;
    public Image pilotLampImage;
    public GameObject handprintGo;
    public TipUI tipUI;
    public List<Handprint> handPrintList;

    private TinyMessageSubscriptionToken token;
    private KeystrokeLayer layer;

    private int handPrintIndex;

    protected override void Start()
    {
        base.Start();
        // Subscribed in Start and released only in OnDestroy, so hang-up messages are still
        // handled while the close-up is disabled.
        token = QA.msgHub.Subscribe<FinishTaskMessage>(m =>
        {
            if (m.id == 300294 || m.id == 300231 || m.id == 300291 || m.id == 300295 || m.id == 300296 || m.id == 300207 ||
                m.id == 300297)
            {
                SoundManager.instance.PlayEffect("Music/0 Prologue/hangUpTelePhone");
                telephoneWireImage.gameObject.SetActiveFast(false);
                pilotLampImage.gameObject.SetActiveFast(false);
                handsetImage.DOFade(1, 1).SetEase(Ease.Linear);
            }
        });
    }

    private void OnEnable()
    {
        if (QA.taskMan.HasTaskId(300309))
        {
            handprintGo.SetActiveFast(true);
            tipUI.gameObject.SetActiveFast(false);
            QA.interfaceUIMan.SetExitState(false);
            pilotLampImage.gameObject.SetActiveFast(false);
        }
        else
        {
            pilotLampImage.gameObject.SetActiveFast(true);
            handprintGo.SetActiveFast(false);
            tipUI.gameObject.SetActiveFast(true);
            SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/telephoneRing", 0.5f);
            telephoneWireImage.gameObject.SetActiveFast(false);
            // Each tween has zero duration and a 0.5 s delay, so the sequence sets alpha 0, 1, 0
            // at half-second steps and SetLoops(-1) repeats it until DOTween.Kill("twinkle").
            var t1 = DOTween.To(()=> pilotLampImage.color,x=>pilotLampImage.color = x,new Color(1,1,1,0),0).SetDelay(0.5f);
            var t2 = DOTween.To(()=> pilotLampImage.color,x=>pilotLampImage.color = x,new Color(1,1,1,1),0).SetDelay(0.5f);
            var t3 = DOTween.To(()=> pilotLampImage.color,x=>pilotLampImage.color = x,new Color(1,1,1,0),0).SetDelay(0.5f);
            Sequence seq = DOTween.Sequence();
            seq.Append(t1);
            seq.Append(t2);
            seq.Append(t3);
            seq.SetLoops(-1).SetId("twinkle");
        }
        // Registration waits on the predicate that a base UI layer is found above this transform,
        // since the handler is attached to that layer.
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            layer.RegisterHandle(InputControlType.Action1, null, (inputControl) =>
            {
                // Each Action1 press wipes the next handprint in list order, stopping after the
                // last one in handPrintList.
                if (handprintGo.activeSelf && handPrintIndex < handPrintList.Count)
                {
                    handPrintList[handPrintIndex].OnPointerClick(new PointerEventData(UnityEngine.EventSystems.EventSystem.current));
                    handPrintIndex++;   
                }
            });
        }, ()=> KeystrokeManager.FindBaseUILayer(transform) != null);
    }

    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();
        // Each section has a task that, once present, leaves the click with only the base
        // behaviour; in section 200005 task 300201 blocks only while 300198 is absent, and 300202
        // blocks alone. Other sections never block.
        switch (GameController.manager.envInfo.curSection)
        {
            case 200003:
                if (QA.taskMan.HasTaskId(300120)) return;
                break;
            case 200001:
                if (QA.taskMan.HasTaskId(300141)) return;
                break;
            case 200002:
                if (QA.taskMan.HasTaskId(300157)) return;
                break;
            case 200004:
                if (QA.taskMan.HasTaskId(300175)) return;
                break;
            case 200005:
                if (QA.taskMan.HasTaskId(300201) && !QA.taskMan.HasTaskId(300198)) return;
                if (QA.taskMan.HasTaskId(300202)) return;
                break;
            case 200006:
                if (QA.taskMan.HasTaskId(300221)) return;
                break;
        }
        // The task added comes from the feedback configured for this article id.
        QA.taskMan.AddTaskId(QA.articleMan.GetCurFeedback(id).taskId);
        handsetImage.DOFade(0,1).SetEase(Ease.Linear).OnComplete(() =>
        {
            telephoneWireImage.gameObject.SetActiveFast(true);
        });
        // Stopping the blink loop first keeps it from overriding the lamp, which is then shown at
        // full alpha through a zero-length fade.
        DOTween.Kill("twinkle");
        pilotLampImage.gameObject.SetActiveFast(true);
        pilotLampImage.DOFade(1, 0);
        GameObject go = GameObject.Find("RingingTelephone");
        QA.showIconMan.RemoveShowIconItem(go);
        SoundManager.instance.StopEffect("Music/0 Prologue/telephoneRing");
        SoundManager.instance.UnRegisterLoopEffect("Music/0 Prologue/telephoneRing");
        SoundManager.instance.PlayEffect("Music/0 Prologue/pickUpTelephone");
        // If the scene's telephone object still has EventA4TelephoneCheck, that check is removed
        // along with the left and right telephone helper objects and its script registration in
        // envInfo.
        GameObject go1 = GameObject.Find("ZhuCY_kt_tieTu2_4_dianHua_DJ");
        if (go1 != null)
        {
            EventA4TelephoneCheck eventA4TelephoneCheck = go1.GetComponent<EventA4TelephoneCheck>();
            if (eventA4TelephoneCheck != null)
            {
                Destroy(eventA4TelephoneCheck);
                GameController.manager.eventHelpUI.leftTelephoneGo.SetActiveFast(false);
                GameController.manager.eventHelpUI.rightTelephoneGo.SetActiveFast(false);
                GameController.manager.envInfo.UnRegisterScript("ZhuCY_kt_tieTu2_4_dianHua_DJ");
            }
        }
    }

    private void OnDisable()
    {
        // The ring plays at volume 0.5 while the close-up is open and drops to 0.35 when it
        // closes.
        SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/telephoneRing", 0.35f);
        // A count of 3 means every handprint finished its fade.
        if (Handprint.index == 3)
        {
            QA.eventTriggerCtrl.HandleEventWithId("D15");
        }
    }

    private void OnDestroy()
    {
        QA.msgHub.Unsubscribe(token);
    }
}
