/*
 * Plays a named one-shot Spine clip on this object and caps its end at 4 seconds. After 1 second
 * it slides the object 3 units along +x over 3 seconds at constant speed.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Spine;
using Spine.Unity;

public class EventA7ZCYFear : MonoBehaviour
{   
    private bool firstIn=true;
    private SkeletonAnimation runtimeSkeletonAnimation;
    private TrackEntry animTrackEntry;
    public void PlayFearAnimation(string name)
    {
        if(firstIn)
        {
            runtimeSkeletonAnimation = GetComponent<SkeletonAnimation>();
            firstIn = false;
        }
        runtimeSkeletonAnimation.SetAnimation(name, false);
        // The current entry on track 0 is read back so its AnimationEnd can be set to 4 seconds.
        animTrackEntry = runtimeSkeletonAnimation.AnimationState.GetCurrent(0);
        animTrackEntry.AnimationEnd = 4f;
        
        Util.DelayExecuteWithSecond(1f,()=>{
            // The start x is read when the delay fires, so the slide is relative to where the
            // object is at that moment.
            this.transform.DOMoveX(transform.position.x+3f,3).SetEase(Ease.Linear);            
        });
    }
}
