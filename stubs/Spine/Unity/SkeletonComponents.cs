// Stand-in for Spine (spine-unity): SkeletonDataAsset, SkeletonRenderer, SkeletonAnimation, SkeletonGraphic, written from the game's calls; not Spine's code.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        SkeletonData skeletonData;
        AnimationStateData stateData;

        // A blank asset loads the placeholder skeleton data.
        public SkeletonData GetSkeletonData(bool quiet) => skeletonData ??= new SkeletonData();
        public AnimationStateData GetAnimationStateData() => stateData ??= new AnimationStateData(GetSkeletonData(true));

        // A component without an asset gets placeholder data of its own, so the game's calls still find a state.
        internal static AnimationStateData Load(SkeletonDataAsset asset)
            => asset != null ? asset.GetAnimationStateData() : new AnimationStateData(new SkeletonData());
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public float zSpacing;
        public Skeleton skeleton;
        internal AnimationStateData data;

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        public virtual void Initialize(bool overwrite, bool quiet = false)
        {
            if (!overwrite && skeleton != null)
            {
                return;
            }
            // With no asset, this stub still builds a skeleton on placeholder data; spine-unity
            // instead returns from Initialize at that point and leaves skeleton null.
            data = SkeletonDataAsset.Load(skeletonDataAsset);
            skeleton = new Skeleton(data.SkeletonData);
            if (!string.IsNullOrEmpty(initialSkinName))
            {
                skeleton.SetSkin(initialSkinName);
            }
        }

        protected virtual void Awake()
        {
            Initialize(false);
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public AnimationState state;
        public float timeScale = 1f;
        public bool loop;
        string animationName;

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        // Setting a new name starts it on track 0 (an empty name clears the track).
        public string AnimationName
        {
            get { return state == null ? animationName : state.GetCurrent(0)?.Animation.Name; }
            set
            {
                if (state == null)
                {
                    animationName = value;
                }
                else if (AnimationName != value)
                {
                    animationName = value;
                    if (string.IsNullOrEmpty(value))
                    {
                        state.ClearTrack(0);
                    }
                    else
                    {
                        state.SetAnimation(0, value, loop);
                    }
                }
            }
        }

        public override void Initialize(bool overwrite, bool quiet = false)
        {
            Skeleton old = skeleton;
            base.Initialize(overwrite, quiet);
            if (skeleton == old && state != null)
            {
                return;
            }
            state = new AnimationState(data);
            if (!string.IsNullOrEmpty(animationName))
            {
                state.SetAnimation(0, animationName, loop);
            }
        }

        void Update()
        {
            // This stub only advances the animation state. spine-unity's Update also applies the
            // state to the skeleton and updates its world transform, so here the skeleton never
            // follows the animations.
            state?.Update(Time.deltaTime * timeScale);
        }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;
        AnimationState state;

        public AnimationState AnimationState
        {
            get
            {
                if (state == null)
                {
                    state = new AnimationState(SkeletonDataAsset.Load(skeletonDataAsset));
                    if (!string.IsNullOrEmpty(startingAnimation))
                    {
                        state.SetAnimation(0, startingAnimation, startingLoop);
                    }
                }
                return state;
            }
        }

        void Awake()
        {
            _ = AnimationState;
        }

        void Update()
        {
            state?.Update(Time.deltaTime * timeScale);
        }
    }
}
