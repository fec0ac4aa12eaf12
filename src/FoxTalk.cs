/*
 * Turns the exit state and operating tips off while enabled and turns the tips back on when
 * disabled. GetItemClick counts calls from stage -1, and only the call that brings stage to 2 (the
 * third, by default) waits 3 seconds. That call then fades the text in over 2 seconds and keeps it
 * unclickable until the fade finishes.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using DG.Tweening;
using UnityEngine.UI;
using System;
using Cysharp.Threading.Tasks;

public class FoxTalk : MonoBehaviour
{
    public Text lierText;
    public int stage = -1;

    void OnEnable()
    {
        QA.interfaceUIMan.SetExitState(false, null);
        QA.operatingTipsUI.SetShowState(false);

        lierText.gameObject.SetActiveFast(false);
    }

    public async void GetItemClick()
    {
        stage += 1;

        if (stage != 2)
        {            
            return;
        }

        await UniTask.Delay(TimeSpan.FromSeconds(3));

        lierText.gameObject.SetActiveFast(true);

        lierText.raycastTarget = false;

        lierText.DOFade(0, 0);

        await lierText.DOFade(1, 2).SetEase(Ease.Linear);

        lierText.raycastTarget = true;
    }

    private void OnDisable()
    {
        QA.operatingTipsUI.SetShowState(true);
    }
}
