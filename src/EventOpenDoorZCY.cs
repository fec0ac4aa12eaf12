/*
 * Plays a door's looping push animation and then its open animation, reporting the end of the open
 * one through a callback. PlayShakeDoor must run before PlayOpenDoor, since it caches the
 * SkeletonAnimation and subscribes the completion handler.
 */
using Spine.Unity;
using UnityEngine;

public class EventOpenDoorZCY : MonoBehaviour
{
      /// <summary>
      /// Set by the first instance to wake; later instances leave it unchanged.
      /// </summary>
      public static EventOpenDoorZCY instance;
      private SkeletonAnimation runtimeSkeletonAnimation;
      private bool firstIn = true;
      private Util.NoneParamFunction finishCallback;

      private void Awake()
      {
            if (instance == null)
            {
                  instance = this;
            }
      }

      public void PlayShakeDoor()
      {
            GetComponent<BoxCollider>().enabled = true;
            if (runtimeSkeletonAnimation == null)
            {
                  runtimeSkeletonAnimation = GetComponent<SkeletonAnimation>();
            }

            // firstIn keeps the Complete subscription to a single one, so repeated shakes don't
            // invoke finishCallback several times.
            if (firstIn)
            {
                  runtimeSkeletonAnimation.AnimationState.Complete += HandleAnimationStateFinish;
                  firstIn = false;
            }
            
            // Resets the pose and clears the tracks so the loop starts clean, even after an
            // earlier open animation.
            runtimeSkeletonAnimation.skeleton.SetBonesToSetupPose(); 
            runtimeSkeletonAnimation.skeleton.SetSlotsToSetupPose(); 
            runtimeSkeletonAnimation.AnimationState.ClearTracks();
            
            runtimeSkeletonAnimation.SetAnimation("tuimen", true);
      }

      public void PlayOpenDoor(Util.NoneParamFunction callback)
      {
            GetComponent<BoxCollider>().enabled = false;
            runtimeSkeletonAnimation.SetAnimation("tuikaimen", false);
            finishCallback = callback;
      }

      public void HandleAnimationStateFinish(Spine.TrackEntry trackEntry)
      {
            string animationName = trackEntry.Animation.Name;
            // Only the non-looping open animation triggers the callback; completions of the
            // looping tuimen are ignored.
            if (animationName == "tuikaimen")
            {
                  finishCallback?.Invoke();
            }
      }
}
