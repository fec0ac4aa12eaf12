/*
 * Plays a short scene after the loading screen hides. It waits a second, shows the sprite and runs
 * dialog 500649. Then it shows the loading screen again, plays a sound effect and opens the
 * ChapterFourZCY page.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class ChapterFourZYPDead : MonoBehaviour
{
    public GameObject spriteUI;

    KeystrokeLayer layer;

    /// <summary>
    /// Exiting is disabled right away and again once a base UI layer is found.
    /// </summary>
    private void OnEnable()
    {
        this.DelayExecuteByMono(
            () =>
            {
                layer = KeystrokeManager.FindBaseUILayer(transform);
                QA.interfaceUIMan.SetExitState(false);
            },
            () => KeystrokeManager.FindBaseUILayer(transform) != null
        );

        QA.interfaceUIMan.SetExitState(false);
    }

    async void Start()
    {
        await GameController.manager.sceneLoadingUI.AsyncHide();

        await UniTask.Delay(TimeSpan.FromSeconds(1));

        spriteUI.SetActiveFast(true);


        UniTask.Delay(TimeSpan.FromSeconds(1));

        await QA.dialogUI.AsyncShowDialog(500649);

        GameController.manager.sceneLoadingUI.AsyncShow();

        SoundManager.instance.PlayEffect("Music/ChapterFour/406/Holdzyp");

        await QA.interfaceUIMan.AsyncShowPage("ChapterFourZCY");
    }
}
