/*
 * Gives an NPC footstep sounds and idle variation through its Spine AnimationState. While the
 * component is enabled, handlers are attached to the Event and Complete callbacks. The rsound and
 * lsound events play a random step clip from a folder chosen by curName and the current chapter.
 * Completion of idle or idle-long picks one of the two at random to play next without looping, so
 * the next completion repeats the choice. The handlers are removed in OnDisable.
 */
using Spine;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Event = Spine.Event;

public class NPCCommonFunction : MonoBehaviour
{
    /// <summary>
    /// Set in the inspector, or filled lazily from this object's SkeletonAnimation by the Animation
    /// property.
    /// </summary>
    [SerializeField] private SkeletonAnimation mAnimation;
    /// <summary>
    /// Exactly two names, indexed by Random.Range(0, 2), which returns 0 or 1.
    /// </summary>
    private List<string> idleNameList = new List<string>(){"idle","idle-long"};

    public enum NPCDefaultFaceType
    {
        LEFT,
        RIGHT
    }
    /// <summary>
    /// Chooses the footstep folder in GetFootStepName.
    /// </summary>
    public NPCName curName;
    public enum NPCName
    {
        ZCH = 0,
        ZDS = 1,
        ZYP = 2,
        WY = 3,
        ZJJ = 4,
        YL = 5,
        PP = 6,
        WL = 7,
        WYChase = 8
    }

    public SkeletonAnimation Animation
    {
        get
        {
            if (mAnimation == null)
            {
                mAnimation = GetComponent<SkeletonAnimation>();
            }
            return mAnimation;
        }
    }

    private string GetFootStepName()
    {
        // Returns a clip path prefix to which the caller appends a number from 1 to 5; chapters
        // not listed fall to each NPC's default. For example, ZCH in chapter 100003 gives the
        // zchFootstep prefix, and a draw of 3 makes zchFootstep3.
        switch (curName)
        {
            case NPCName.ZCH:
                switch (GameController.manager.envInfo.curChapter)
                {
                    case 100002:
                        return "Music/6 FootStep/1 ChapterOne/ZCHfootstepshome1/ZCHfootstepshome";
                    case 100003:
                        return "Music/6 FootStep/2 ChapterTwo/zchFootstep2/zchFootstep";
                    default:
                        return "Music/6 FootStep/1 ChapterOne/ZCHfootstepshome1/ZCHfootstepshome";
                }
            case NPCName.ZDS:
                switch (GameController.manager.envInfo.curChapter)
                {
                    case 100001:
                        return "Music/6 FootStep/0 Prologue/ZDSHome0/ZDSHome";
                    case 100002:
                        return "Music/6 FootStep/0 Prologue/ZDSHome0/ZDSHome";
                    case 100004:
                        return "Music/6 FootStep/3 ChapterThree/zdsFootstep03/zdsFootstep";
                    case 100005:
                        return "Music/6 FootStep/3 ChapterThree/zdsFootstep03/zdsFootstep";
                    default:
                        return "Music/6 FootStep/3 ChapterThree/zdsFootstep03/zdsFootstep";
                }
            case NPCName.ZYP:
                switch (GameController.manager.envInfo.curChapter)
                {
                    case 100003:
                        // In chapter 100003 the OUT clips are used only in the scene named 208.
                        if (SceneManager.GetActiveScene().name == "208")
                            return "Music/6 FootStep/2 ChapterTwo/ZYP OUT the Children Palace2/ZYP OUT the Children Palace";
                        else
                            return "Music/6 FootStep/2 ChapterTwo/ZYP in the Children Palace2/ZYP in the Children Palace";
                    case 100004:
                        // This prefix ends in a folder separator, so the appended number alone
                        // forms the clip name.
                        return "Music/6 FootStep/3 ChapterThree/ZYPfootsteps 3/";
                    case 100005:
                        return "Music/6 FootStep/3 ChapterThree/ZYPfootsteps 3/";
                    default:
                        return "Music/6 FootStep/3 ChapterThree/ZYPfootsteps 3/";
                }
            case NPCName.WY:
                switch (GameController.manager.envInfo.curChapter)
                {
                    case 100003:
                        return "Music/6 FootStep/2 ChapterTwo/Wang Yao footsteps2/Wang Yao footsteps";
                    default:
                        return "Music/6 FootStep/2 ChapterTwo/Wang Yao footsteps2/Wang Yao footsteps";
                }
            case NPCName.ZJJ:
                switch (GameController.manager.envInfo.curChapter)
                {
                    case 100003:
                        return "Music/6 FootStep/2 ChapterTwo/zjjFootsteps2/zjjFootsteps";
                    default:
                        return "Music/6 FootStep/2 ChapterTwo/zjjFootsteps2/zjjFootsteps";
                }
            case NPCName.YL:
                switch (GameController.manager.envInfo.curChapter)
                {
                    case 100003:
                        return "Music/6 FootStep/2 ChapterTwo/ylFootstep2/ylFootstep";
                    case 100004:
                        return "Music/6 FootStep/3 ChapterThree/ylFootstep03/ylFootstep";
                    default:
                        return "Music/6 FootStep/3 ChapterThree/ylFootstep03/ylFootstep";
                }
            case NPCName.PP:
                switch (GameController.manager.envInfo.curChapter)
                {
                    case 100003:
                        return "Music/6 FootStep/2 ChapterTwo/ppfootsteps02/ppfootsteps";
                    case 100004:
                        return "Music/6 FootStep/3 ChapterThree/USBppfootsteps03/USBppfootsteps";
                    default:
                        return "Music/6 FootStep/3 ChapterThree/USBppfootsteps03/USBppfootsteps";
                }
            case NPCName.WL:
                switch (GameController.manager.envInfo.curChapter)
                {
                    case 100003:
                        return "Music/6 FootStep/2 ChapterTwo/Wang Li footsteps2/Wang Li footsteps";
                    default:
                        return "Music/6 FootStep/2 ChapterTwo/Wang Li footsteps2/Wang Li footsteps";
                }   
            case NPCName.WYChase:
                // The chase variant ignores the chapter.
                return "Music/6 FootStep/2 ChapterTwo/WY catchesfootsteps2/WY catchesfootsteps";
            default:
                // Reached only by an NPCName value outside the nine named ones.
                return "Music/6 FootStep/0 Prologue/zcyfootstepshome0/zcyfootstepshome";
        }
    }

    public void HandleAnimationEventFinish(TrackEntry trackEntry, Event e)
    {
        // Footsteps stay silent while any UI page is on the active page stack.
        if (QA.interfaceUIMan.activePageStack.Count > 0)
            return;

        if (e.Data.Name == "rsound")
        {
            var name = GetFootStepName() + UnityEngine.Random.Range(1, 6);
            // Played at volume 0.5 without looping.
            SoundManager.instance.PlayEffect(name, false, 0.5f);
        }
        else if (e.Data.Name == "lsound")
        {
            var name = GetFootStepName() + UnityEngine.Random.Range(1, 6);
            SoundManager.instance.PlayEffect(name, false, 0.5f);
        }
    }

    public void HandleAnimationStateFinish(TrackEntry trackEntry)
    {
        // Complete fires at the end of each pass. The check against track 0 makes a completion act
        // only while that idle is still current, so it never replaces a newer animation.
        if (trackEntry.Animation.Name == "idle" && Animation.AnimationState.GetCurrent(0).Animation.Name == "idle")
        {
            // Without an idle-long animation the NPC simply loops idle.
            if (Animation.skeleton.Data.FindAnimation("idle-long") == null)
            {
                Animation.SetAnimation("idle", true);
            }
            else
            {
                var idleName = idleNameList[UnityEngine.Random.Range(0, 2)];
                // Non-looping, so this animation's own completion runs the handler again and keeps
                // the random idle chain going.
                Animation.SetAnimation(idleName, false);
            }
        }
        else if (trackEntry.Animation.Name == "idle-long" &&
                 Animation.AnimationState.GetCurrent(0).Animation.Name == "idle-long")
        {
            var idleName = idleNameList[UnityEngine.Random.Range(0, 2)];
            Animation.SetAnimation(idleName, false);
        }
    }

    private void OnDisable()
    {
        // Unsubscribing here means a disabled NPC neither plays steps nor advances idles.
        Animation.AnimationState.Event -= HandleAnimationEventFinish;
        Animation.AnimationState.Complete -= HandleAnimationStateFinish;
    }

    private void OnEnable()
    {
        // Subscription waits through Util.DelayExecute, together with a check that AnimationState
        // is non-null.
        Util.DelayExecute(() =>
        {
            Animation.AnimationState.Event += HandleAnimationEventFinish;
            Animation.AnimationState.Complete += HandleAnimationStateFinish;
        }, () => Animation.AnimationState != null);
    }
}
