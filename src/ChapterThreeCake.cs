/*
 * Runs the cake scene when its page opens. Without task 11105 it only plays a dialog and then,
 * behind a loading screen, closes all pages and fires event "L5". With the task it starts looping
 * music, lights every candle and puts them all out a second later. Once the first candle reports
 * it is out, a loading screen swaps in the night-sky page. A camera gather effect on the UI camera
 * runs meanwhile and is removed at the swap.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChapterThreeCake : MonoBehaviour
{
    public List<Candlelight> candlelightList = new List<Candlelight>();
    bool isFristCallback = true;

    private KeystrokeLayer layer;
    void OnEnable()
    {
        Util.DelayExecuteByMono(this, delegate
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            QA.interfaceUIMan.SetExitState(false, layer);
            GameController.manager.operatingTipsUI.SetShowState(false);
        }, delegate
        {
            return KeystrokeManager.FindBaseUILayer(transform) != null;
        });

        GameUI.instance.ShowBackpackBtn = false;
        GameController.manager.operatingTipsUI.SetShowState(false);
        // The early return skips the music, the candles and the camera effect entirely for this
        // branch.
        if (!QA.taskMan.HasTaskId(11105))
        {
            Util.DelayExecuteWithSecond(2, delegate
            {
                QA.dialogUI.ShowDialog(500499, delegate
                {
                    Util.DelayExecuteWithSecond(0.8f, delegate
                    {
                        GameController.manager.sceneLoadingUI.Show(delegate
                        {
                            QA.interfaceUIMan.HideAllPage(null);
                            GameController.manager.sceneLoadingUI.Hide();
                            QA.eventTriggerCtrl.HandleEventWithId("L5");
                        }, -1);
                    });
                });
            });
            return;
        }

        SoundManager.instance.StopMusic();
        SoundManager.instance.ChangeEffectVolume("Music/3 ChapterThree/Section 3/Star Connection", 1.0f, 1.0f);
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 3/Star Connection", true);
        SoundManager.instance.PlayEffect("Music/0 Prologue/matches");
        for (int i = 0; i < candlelightList.Count; i++)
        {
            candlelightList[i].PlayCandlelight();
        }
        Util.DelayExecuteWithSecond(1, delegate
        {
            for (int i = 0; i < candlelightList.Count; i++)
            {
                candlelightList[i].StopCandlelight(delegate
                {
                    // Every candle calls back after its own 2.2-second tween, nearly together;
                    // this flag lets only the first one start the transition, so the page is not
                    // hidden and shown once per candle.
                    if (isFristCallback)
                    {
                        isFristCallback = false;
                        Util.DelayExecuteWithSecond(1, delegate
                        {
                            GameController.manager.sceneLoadingUI.Show(delegate
                            {
                                Util.DelayExecuteWithSecond(1, delegate
                                {
                                    GameController.manager.cameraEffect.RemoveGather(RalnoVik.CameraType.UI_CAMERA);
                                    QA.interfaceUIMan.HidePage("ChapterThreeCake");
                                    QA.interfaceUIMan.ShowPage("ChapterThreeNightSky");
                                });
                            }, -1);
                        });
                    }
                });
            }
        });
        // The gather starts immediately, alongside the candle animation, and is removed only in
        // the final page swap.
        GameController.manager.cameraEffect.PlayGather(0.18f, 0.23f, 4, RalnoVik.CameraType.UI_CAMERA, null);
    }
}
