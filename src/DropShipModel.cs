/*
 * Runs a click-through sequence of boat images in which each click or controller Action4 press
 * swaps the shown image for the next one while camera blur, shake and double-image effects play.
 * Clicks are ignored while an effect runs. Once the final image's effect ends, a task is added,
 * normal UI is restored and the page closes. An idle timer shared by Update and the click handler
 * shows a random localized line after ten seconds without an accepted click.
 */
using System;
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class DropShipModel : BasePointer
{
    /// <summary>
    /// Ordered frames, of which only the entry at index is active at a time; the list needs at
    /// least one entry because Start shows entry 0.
    /// </summary>
    public List<Image> boatImageList = new List<Image>();

    public Image dialog;
    public Text text;

    public Image consoleTipImage;

    private List<string> dialogList = new List<string>()
    {
        "100002_dialog_285",
        "100002_dialog_286",
        "100002_dialog_287"
    };

    /// <summary>
    /// Seconds without an accepted click before a hint line appears; dialogTime counts up in Update
    /// and is zeroed by each accepted click and when a hint closes.
    /// </summary>
    private float dialogTimeTotalTime = 10;
    private float dialogTime;
    private bool isTalking;
    
    /// <summary>
    /// Set for the 1.5 s an effect runs, so index cannot advance in the middle of an effect.
    /// </summary>
    private bool isPlayingEffect;

    private int index;
    private KeystrokeLayer layer;

    private void OnEnable()
    {
        // Exit, backpack button and operating tips stay hidden until the last image is reached.
        QA.interfaceUIMan.SetExitState(false);
        GameUI.instance.ShowBackpackBtn = false;
        GameController.manager.operatingTipsUI.SetShowState(false);
        
        // The registration is handed to DelayExecuteByMono together with a condition that checks
        // FindBaseUILayer finds a layer for this transform.
        Util.DelayExecuteByMono(this, () =>
            {
                layer = KeystrokeManager.FindBaseUILayer(this.transform);   
                layer.RegisterHandle(InputControlType.Action4, null, (inputControl) =>
                {
                    // Action4 reuses the mouse path by building a pointer event on the current
                    // EventSystem.
                    OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
                }); 
            },
            () =>
            {
                return KeystrokeManager.FindBaseUILayer(this.transform) != null; 
            });
    }

    private void Start()
    {
        ResetBoat();
        boatImageList[0].gameObject.SetActiveFast(true);
    }

    private void ResetBoat()
    {
        for (int i = 0; i < boatImageList.Count; i++)
        {
            boatImageList[i].gameObject.SetActiveFast(false);
        }
    }

    public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        // Example with three images: clicks move index from 0 to 1 and from 1 to 2, and at index 2
        // (Count - 1) every further click returns here.
        if (index >= boatImageList.Count - 1 || isPlayingEffect)
        {
            return;
        }
        
        isPlayingEffect =true;
        
        dialogTime = 0;
        
        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 4/Sound effect of broken wood products");
   
       
        //破碎的音效以及特效
        boatImageList[index].gameObject.SetActiveFast(false);
        index++;
        boatImageList[index].gameObject.SetActiveFast(true);

        GameController.manager.cameraEffect.PlayRadialBlur(5.4f, 0.22f, 0f);

        GameController.manager.cameraEffect.PlayShake(1);

        Util.DelayExecuteWithSecond(0.6f, () =>
        {
            GameController.manager.cameraEffect.PlayDoubleImage(
                1f,
                -0.02F,
                -0.0137F,
                -0.02F
            );
        });

        Util.DelayExecuteWithSecond(1.5f, () =>
        {
            GameController.manager.cameraEffect.RemoveShake();
            GameController.manager.cameraEffect.RemoveRadialBlur();
            GameController.manager.cameraEffect.RemoveDoubleImage();
            isPlayingEffect = false;
                
            // Completion is checked after the effects are removed, so the page closes only once
            // the final frame's effect has finished.
            if(index == boatImageList.Count - 1)
            {
                QA.taskMan.AddTaskId(300223);
                GameUI.instance.ShowBackpackBtn = true;
                GameController.manager.operatingTipsUI.SetShowState(true);
                QA.interfaceUIMan.HidePage("ChapterOneDropShipModel");
            }
        });
    }

    private void Update()
    {
        dialogTime += Time.deltaTime;

        // isTalking stops the hint from reopening every frame during its 3 s display; dialogTime
        // keeps rising meanwhile and is zeroed when the hint closes.
        if (dialogTime >= dialogTimeTotalTime && !isTalking)
        {
            isTalking = true;
            dialog.gameObject.SetActiveFast(true);
            int randomVal = UnityEngine.Random.Range(0, dialogList.Count);
            text.text = I18NManager.instance.GetText(dialogList[randomVal]);
            Util.DelayExecuteWithSecond(3f, () =>
            {
                dialog.gameObject.SetActiveFast(false);
                dialogTime = 0;
                isTalking = false;
            });
        }
        
        consoleTipImage.gameObject.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console);
    }
}
