/*
 * Plays ZCY falling and getting up. Show starts ZCYrunfell with a drop sound. When that clip
 * completes, rising-volume footsteps begin, dialog 500154 is shown and ZCYup plays. Closing the
 * dialog stops the footsteps and invokes the callback given to Show. The Complete handler is
 * attached only on the first Show.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using System;
using Spine;
using Spine.Unity;

public class EventA8FallZCY : MonoBehaviour
{   
    private bool firstIn=true;
    private SkeletonAnimation runtimeSkeletonAnimation;
    private Util.NoneParamFunction finishCallback;
    private Coroutine feetStepCoroutine;
    public void Show(Util.NoneParamFunction callback)
    {
        if(firstIn)
        {
            runtimeSkeletonAnimation = GetComponent<SkeletonAnimation>();
            runtimeSkeletonAnimation.AnimationState.Complete += HandleAnimationStateFinish;
            firstIn = false;
        }
        runtimeSkeletonAnimation.SetAnimation("ZCYrunfell", false);
        SoundManager.instance.PlayEffect("Music/0 Prologue/drop");
        finishCallback = callback;
    }
    public void HandleAnimationStateFinish(TrackEntry trackEntry)
    {
        if(trackEntry.Animation.Name=="ZCYrunfell")
        {
            float volume=0.2f;
            // The volume is captured by the closure. It starts at 0.2 and rises by 0.02 after each
            // footstep, clamped to at most 1.
            feetStepCoroutine = Util.LoopExecuteWithSeconds(0.6f,6,()=>{
                SoundManager.instance.PlayEffect("Music/6 FootStep/0 Prologue/ZDSHome0/ZDSHome"+UnityEngine.Random.Range(1,6),false,volume);
                volume = Mathf.Clamp(volume+0.02f,0,1);
            });
            QA.dialogUI.ShowDialog(500154,()=>{
                // The handle is cleared after stopping, so a repeated dialog callback does not
                // stop it again.
                if(feetStepCoroutine!=null)
                {
                    StopCoroutine(feetStepCoroutine);
                    feetStepCoroutine=null;
                }
                finishCallback?.Invoke();                    
            });
            // ZCYup is set right after the dialog call, without waiting for its callback.
            runtimeSkeletonAnimation.SetAnimation("ZCYup", false);
        }
    }
}
