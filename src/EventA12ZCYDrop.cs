/*
 * Chains the ZCYdrop Spine clips NO2, NO3, NO4 and NO5 on this object and reports back through a
 * callback. PlayDropAnimation fetches the skeleton and attaches the Complete handler on its first
 * call, then starts NO2. Each completed clip starts the next one.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using Spine;
using Spine.Unity;

public class EventA12ZCYDrop : MonoBehaviour
{   
    private bool firstIn=true;
    private SkeletonAnimation runtimeSkeletonAnimation;
    private Util.NoneParamFunction finishCallback;
    public void PlayDropAnimation(Util.NoneParamFunction callback)
    {
        // The firstIn guard attaches the Complete handler only once. Otherwise each clip would
        // advance the chain once per earlier call.
        if(firstIn)
        {
            runtimeSkeletonAnimation = GetComponent<SkeletonAnimation>();
            runtimeSkeletonAnimation.AnimationState.Complete += HandleAnimationStateFinish;
            firstIn = false;
        }
        runtimeSkeletonAnimation.SetAnimation("ZCYdropNO2", false);
        // The callback is stored after NO2 starts, and a later call replaces it.
        finishCallback = callback;
    }
    public void HandleAnimationStateFinish(TrackEntry trackEntry)
    {
        if(trackEntry.Animation.Name == "ZCYdropNO2")
        {            
            runtimeSkeletonAnimation.SetAnimation("ZCYdropNO3", false);
        }else if(trackEntry.Animation.Name=="ZCYdropNO3")
        {
            // The slipper sound at 0.5 s and the callback at 1 s are timed from the start of NO4,
            // not from the end of the chain.
            runtimeSkeletonAnimation.SetAnimation("ZCYdropNO4", false);
            Util.DelayExecuteWithSecond(0.5f,()=>{
                SoundManager.instance.PlayEffect("Music/0 Prologue/slipperFeet");
            });
            Util.DelayExecuteWithSecond(1f,()=>{
                finishCallback?.Invoke();
            });
        }else if(trackEntry.Animation.Name=="ZCYdropNO4")
        {
            runtimeSkeletonAnimation.SetAnimation("ZCYdropNO5", false);
        }   
    }
}
