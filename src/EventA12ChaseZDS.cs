/*
 * Plays a footstep sound, switched to 3D at this object's position, whenever the assigned Spine
 * skeleton fires an "rsound" or "lsound" event.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class EventA12ChaseZDS : MonoBehaviour
{
    public SkeletonAnimation runtimeSkeletonAnimation;
    private void Start()
    {
        // The skeleton is set in the inspector and must be assigned before Start subscribes to its
        // events.
        runtimeSkeletonAnimation.AnimationState.Event += HandleAnimationEventFinish;
    }
    public void HandleAnimationEventFinish(TrackEntry trackEntry, Spine.Event e)
    {
        if(e.Data.Name=="rsound")
        {
            // Random.Range with int arguments excludes the upper bound, so one of clips 1 to 5 is
            // picked.
            string footSoundName="Music/6 FootStep/0 Prologue/ZDSHome0/ZDSHome"+UnityEngine.Random.Range(1,6);
            SoundManager.instance.PlayEffect(footSoundName);
            SoundManager.instance.ChangeEffectTypeTo3D(footSoundName,this.transform.position,10,20);
        }else if(e.Data.Name=="lsound")
        {
            // The left foot uses exactly the same clip set and 3D settings as the right.
            string footSoundName="Music/6 FootStep/0 Prologue/ZDSHome0/ZDSHome"+UnityEngine.Random.Range(1,6);
            SoundManager.instance.PlayEffect(footSoundName);
            SoundManager.instance.ChangeEffectTypeTo3D(footSoundName,this.transform.position,10,20);
        }
    }
}
