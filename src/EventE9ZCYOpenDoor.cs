/*
 * Plays ZCY's door-opening Spine sequence. The first PlayOpenDoorAnimtion call plays
 * ZCYopendoorNO1 once, and when it completes ZCYopendoorNO2 loops. PauseAnimationState freezes
 * playback by zeroing timeScale.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using Spine;
using Spine.Unity;

public class EventE9ZCYOpenDoor : MonoBehaviour
{   
    private bool firstIn=true;
    private SkeletonAnimation runtimeSkeletonAnimation;
    public void PlayOpenDoorAnimtion()
    {
        // Later calls do nothing, so the sequence cannot be restarted through this method.
        if(firstIn)
        {
            runtimeSkeletonAnimation = GetComponent<SkeletonAnimation>();
            runtimeSkeletonAnimation.AnimationState.Complete += HandleAnimationStateFinish;
            runtimeSkeletonAnimation.SetAnimation("ZCYopendoorNO1", false);
            firstIn = false;
        }
    }
    public void HandleAnimationStateFinish(TrackEntry trackEntry)
    {
        if(trackEntry.Animation.Name == "ZCYopendoorNO1")
        {            
            runtimeSkeletonAnimation.SetAnimation("ZCYopendoorNO2", true);
        }
    }
    public void PauseAnimationState()
    {
        // PlayOpenDoorAnimtion must have run first, since the skeleton is fetched there.
        runtimeSkeletonAnimation.timeScale = 0;
    }
}
