/*
 * Shows dialog 500175 when the detail view of article 800235 is hidden, and on disable fires event
 * F7 while task 300245 exists but 300275 does not.
 */
using System;
using TinyMessenger;
using UnityEngine;

public class Day05StorageBox : MonoBehaviour
{
    private TinyMessageSubscriptionToken token;

    private void Awake()
    {
        token = QA.msgHub.Subscribe<HideDetailMessage>(m =>
        {
            if (m.articleId == 800235)
            {
                QA.dialogUI.ShowDialog(500175);
            }
        });
    }

    private void OnDisable()
    {
        if (QA.taskMan.HasTaskId(300245) && !QA.taskMan.HasTaskId(300275))
        {
            QA.eventTriggerCtrl.HandleEventWithId("F7");
        }
    }

    private void OnDestroy()
    {
        // The subscription lives from Awake to destruction, so it keeps working while the object
        // is disabled.
        QA.msgHub.Unsubscribe(token);
    }
}
