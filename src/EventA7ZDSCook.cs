/*
 * Drives a cooking scene on this object's Spine skeleton. Spine events play chopping sounds at two
 * volumes. When ZDSchop_and_turnNO1 completes, ZDSchop_and_turnNO2and3 starts with a delayed
 * wooden-frame sound. When that clip completes, the callback from PlayCookAnimation is invoked.
 * Start must run first because it fetches the skeleton.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class EventA7ZDSCook : MonoBehaviour
{
    private SkeletonAnimation runtimeSkeletonAnimation;
    private bool firstIn = true;
    private Util.NoneParamFunction finishCallback;
    private void Start()
    {
        runtimeSkeletonAnimation = GetComponent<SkeletonAnimation>();
        runtimeSkeletonAnimation.AnimationState.Event += HandleAnimationEventFinish;
    }

    public void PlayCookAnimation(Util.NoneParamFunction callback)
    {
        // The Complete handler is attached only on the first call, so no clip completion is
        // handled before PlayCookAnimation has been called.
        if(firstIn)
        {
            runtimeSkeletonAnimation.AnimationState.Complete += HandleAnimationStateFinish;
            firstIn = false;
        }
        // PlayCookAnimation starts no clip itself, so NO1 has to be played by other means for the
        // chain to begin.
        this.finishCallback = callback;
    }

    public void HandleAnimationEventFinish(TrackEntry trackEntry, Spine.Event e)
    {
        if(e.Data.Name=="zdslight")
        {
            // "zdslight" plays the same clip as "heavy" but passes a 0.7 volume argument.
            SoundManager.instance.PlayEffect("Music/0 Prologue/chopVegetables",false,0.7f);
        }else if(e.Data.Name=="heavy")
        {
            SoundManager.instance.PlayEffect("Music/0 Prologue/chopVegetables");
        }
        
    }
    public void HandleAnimationStateFinish(TrackEntry trackEntry)
    {
        EventA7ZCYFear zcyFear = GameObject.Find("EventA7ZCYFear").transform.GetChild(0).GetComponent<EventA7ZCYFear>();
        if(trackEntry.Animation.Name=="ZDSchop_and_turnNO1")
        {
            // The wooden-frame sound is delayed 0.5 s from the start of the combined NO2and3 clip.
            runtimeSkeletonAnimation.SetAnimation("ZDSchop_and_turnNO2and3", false);
            Util.DelayExecuteWithSecond(0.5f,()=>{
                SoundManager.instance.PlayEffect("Music/0 Prologue/Wooden frame");
            });            
        }else if(trackEntry.Animation.Name=="ZDSchop_and_turnNO2and3")
        {
            finishCallback?.Invoke();
        }
    }
}
