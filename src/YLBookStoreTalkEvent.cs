using UnityEngine;
using DG.Tweening;

public class YLBookStoreTalkEvent : MonoBehaviour
{
    private Vector3 sourceScale;

    private Transform faceTargetTransform;

    private void OnEnable()
    {
        sourceScale = transform.localScale;

        QA.dialogUI.startSpeakCallback += StartSpeak;
        QA.dialogUI.closeSpeakcallback += FinishSpeak;
    }

    private void OnDisable()
    {
        QA.dialogUI.startSpeakCallback -= StartSpeak;
        QA.dialogUI.closeSpeakcallback -= FinishSpeak;
    }

    private void FinishSpeak(int dialogId)
    {
        if (dialogId == 500538)
        {
            QA.eventTriggerCtrl.HandleEventWithId("M2");
        }
    }

    private void StartSpeak(DialogContentInfo info)
    {
        if (info.id == 601641)
        {
            Vector3 playerPos = PlayerControl.instance.transform.position;

            Vector3 bookStorePos = transform.position;

            // A duration of 0 applies the flip at once. Because it negates the stored x, a
            // starting scale of 1 becomes -1, and a second trigger sets -1 again rather than
            // flipping back.
            transform.DOScaleX(sourceScale.x * -1, 0);
        }
    }
}
