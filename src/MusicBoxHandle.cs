/*
 * Turns a crank once all puppets are placed. The first valid click records task 300561, plays the
 * crank sound and cycles a lit frame around handleList, then invokes the callback set through
 * SetContent.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MusicBoxHandle : ClickableUI
{
    public List<Image> handleList;
    private Util.NoneParamFunction callback;

    public override void PointerClickDetailOperation()
    {
        // Requires 300560, which MusicBox adds when the third puppet is placed. Adding 300561
        // below makes this branch run only once; other clicks use the base behaviour.
        if (QA.taskMan.HasTaskId(300560)&&!QA.taskMan.HasTaskId(300561))
        {
            QA.taskMan.AddTaskId(300561);
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/Interactive rotation of handle");
            for (int i = 0; i < handleList.Count; i++)
            {
                // A copy of i, so each closure keeps its own index instead of the loop's final
                // value.
                int index = i;
                // Each image is started with its own loop; only the last image's loop runs the
                // callback below. With 4 images, each loop step lasts 0.37*4 = 1.48 s and image i lights at
                // 0.37*i s, giving one lit image rotating around the crank.
                Util.LoopExecuteWithSeconds(0.37f * handleList.Count, 2, 
                    ()=>
                    {
                        Util.DelayExecuteWithSecond(0.37f*index, () =>
                        {
                            // The last image wraps around: it turns itself off and lights image 0,
                            // closing the ring.
                            if (index < handleList.Count - 1)
                            {
                                handleList[index].color = Util.GetColorFromString("#FFFFFF", 0);
                                handleList[index + 1].color = Util.GetColorFromString("#FFFFFF", 1);
                            }
                            else
                            {
                                handleList[index].color = Util.GetColorFromString("#FFFFFF", 0);
                                handleList[0].color = Util.GetColorFromString("#FFFFFF", 1);
                            }
                        });
                    },
                    ()=>
                    {
                        // Only the last image's loop fires the callback, so it runs once per turn.
                        if (index == handleList.Count - 1)
                        {
                            callback?.Invoke();
                        }
                    });
            }
        }
        else
        {
            base.PointerClickDetailOperation();
        }
    }


    public void SetContent(Util.NoneParamFunction callback = null)
    {
        this.callback = callback;   
    }
}
