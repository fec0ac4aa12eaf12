/*
 * Handles a tool being used on this UI element by rotating it upright and revealing a sequence of
 * images, then runs a callback supplied through SetContent. The shared progress record stored
 * under "firstDoole" has its isUsedAwl flag set here. On re-enable, that flag is re-read so the
 * finished state is shown at once instead of being replayed. The exit and tips UI are hidden for
 * the length of the animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class BattenClickUI : ClickableUI
{
    public List<Image> awlImageList;
    public bool canDragEnter;
    private FirstDoodleMidMsgInfo firstDoodleMidMsgInfo;
    private Util.NoneParamFunction callback;
    private KeystrokeLayer layer;

    private void OnEnable()
    {
        // The layer is captured here so ToolUpOperation can hide and restore the exit state on the
        // same layer.
        layer = KeystrokeManager.FindBaseUILayer(transform);
        // The record is read only after the second lambda reports that the dictionary entry is
        // non-null; until then the first lambda is deferred.
        Util.DelayExecute(() => {
            firstDoodleMidMsgInfo = (FirstDoodleMidMsgInfo)GameController.manager.midMsgInfoDict["firstDoole"];

            if (firstDoodleMidMsgInfo.isUsedAwl)
            {
                awlImageList[awlImageList.Count - 1].gameObject.SetActiveFast(true);
                awlImageList[awlImageList.Count - 1].DOFade(1, 0f);
                transform.localRotation = Quaternion.Euler(new Vector3(0,0f,0));
                // Replaying the callback here keeps later content, such as the blot element,
                // active after a reload.
                callback?.Invoke();
            }

        }, () => {
            return (GameController.manager.midMsgInfoDict["firstDoole"] != null);
        });
        
    }

    public override void ToolUpOperation(ToolInfo toolInfo)
    {
        base.ToolUpOperation(toolInfo);

        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 2/ZHUizisi",false,1,0);

        // The flag is set before the animation runs, so a disable partway through still reloads as
        // finished.
        firstDoodleMidMsgInfo.isUsedAwl = true;

        QA.interfaceUIMan.SetExitState(false,layer);
        GameController.manager.operatingTipsUI.SetShowState(false);

        transform.DORotate(new Vector3(0, 0, 0), 1.5f).SetEase(Ease.OutQuart)
        .OnComplete(() => {

            for (int i = 0; i < awlImageList.Count; i++)
            {
                // Copying i into temp gives each closure its own index instead of the loop's final
                // value.
                int temp = i;

                awlImageList[temp].gameObject.SetActiveFast(true);

                // Image i starts fading in i seconds after the rotation ends. With three images,
                // each takes 0.5 s to fade in and 0.5 s to fade out, and the last one reaches full
                // opacity at 2.5 s.
                Util.DelayExecuteWithSecond(temp*1f, () => {

                    awlImageList[temp].DOFade(1, 0.5f).OnComplete(() => {

                        // Every image except the last fades back out; the last one runs callback
                        // and restores the exit and tips UI once the sequence has finished.
                        if (temp != awlImageList.Count - 1)
                        {
                            awlImageList[temp].DOFade(0, 0.5f);
                        }
                        else
                        {
                            callback?.Invoke();

                            QA.interfaceUIMan.SetExitState(true, layer);
                            GameController.manager.operatingTipsUI.SetShowState(true);
                        }

                    });
                });
            }

        });

    }

    public override bool SpecialJudge(ToolInfo toolInfo)
    {
        // This returns true only while canDragEnter is false.
        if (canDragEnter)
        {
            return false;
        } else
        {
            return true;
        }
    }

    public void SetContent(Util.NoneParamFunction callback = null)
    {
        this.callback = callback;
    }

}
