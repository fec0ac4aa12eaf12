// Stand-in for UnityEngine.Rendering.PostProcessing (post-processing stack): volumes, profiles, layers and effect settings as value holders, written from the game's calls; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public abstract class ParameterOverride
    {
        public bool overrideState;
    }

    public class ParameterOverride<T> : ParameterOverride
    {
        public T value;
    }

    public class FloatParameter : ParameterOverride<float>
    {
    }

    public class BoolParameter : ParameterOverride<bool>
    {
    }

    public class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;
    }

    public class Vignette : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter();
    }

    public class AmbientOcclusion : PostProcessEffectSettings
    {
    }

    public class AutoExposure : PostProcessEffectSettings
    {
    }

    public class Bloom : PostProcessEffectSettings
    {
    }

    public class ChromaticAberration : PostProcessEffectSettings
    {
    }

    public class DepthOfField : PostProcessEffectSettings
    {
    }

    public class Grain : PostProcessEffectSettings
    {
    }

    public class LensDistortion : PostProcessEffectSettings
    {
    }

    public class MotionBlur : PostProcessEffectSettings
    {
    }

    public class ScreenSpaceReflections : PostProcessEffectSettings
    {
    }

    public class PostProcessProfile : ScriptableObject
    {
        private readonly List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();
        private bool hostGiven;

        // Null when a profile the host gave effects lacks that effect; a blank placeholder answers every effect with default settings.
        public T GetSetting<T>() where T : PostProcessEffectSettings => settings.Find(s => s.GetType() == typeof(T)) as T ?? (hostGiven ? null : Add<T>());

        // Host-facing: placeholder profiles start blank; a host gives them the effects a scene's profile holds.
        public T AddSettings<T>() where T : PostProcessEffectSettings
        {
            hostGiven = true;
            return Add<T>();
        }

        private T Add<T>() where T : PostProcessEffectSettings
        {
            T s = (T)Activator.CreateInstance(typeof(T));
            settings.Add(s);
            return s;
        }
    }

    public class PostProcessResources : ScriptableObject
    {
    }

    public class PostProcessVolume : MonoBehaviour
    {
        public float weight = 1f;

        /// <summary>
        /// Unlike the post-processing stack, where reading profile gives the volume its own copy of
        /// sharedProfile, this stub stores and returns exactly the profile that was set.
        /// </summary>
        public PostProcessProfile profile { get; set; }
    }

    public class FastApproximateAntialiasing
    {
        public bool fastMode;
    }

    public class PostProcessLayer : MonoBehaviour
    {
        public enum Antialiasing
        {
            None,
            FastApproximateAntialiasing,
            SubpixelMorphologicalAntialiasing,
            TemporalAntialiasing
        }

        public Antialiasing antialiasingMode;
        public FastApproximateAntialiasing fastApproximateAntialiasing = new FastApproximateAntialiasing();

        /// <summary>
        /// Does nothing in this stub, unlike the post-processing stack, where Init takes the
        /// resources and sets up the layer.
        /// </summary>
        public void Init(PostProcessResources resources)
        {
        }
    }
}
