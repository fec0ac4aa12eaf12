/*
 * Plays the chopping sound on every Spine event this object's skeleton fires, using a handler
 * attached in Start.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class EventB4ZCHCook : MonoBehaviour
{
    private SkeletonAnimation runtimeSkeletonAnimation;

    private void Start()
    {
        runtimeSkeletonAnimation = GetComponent<SkeletonAnimation>();
        runtimeSkeletonAnimation.AnimationState.Event += HandleAnimationEventFinish;
    }

    public void HandleAnimationEventFinish(TrackEntry trackEntry, Spine.Event e)
    {
        // There is no event-name check, so any event from any clip triggers the sound.
        SoundManager.instance.PlayEffect("Music/0 Prologue/chopVegetables");
    }
}
