// Stand-in for UnityEngine (engine core, Video): audio, animators, particles and video players, written from the game's calls; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Every placeholder clip is silent and lasts a nominal 3 s, long enough for the game's fades on it; a host may give one another length.
        public float length { get; set; } = 3f;
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        private float played;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            played = 0f;
            isPlaying = clip != null;
        }

        public void Stop()
        {
            played = 0f;
            isPlaying = false;
        }

        // Audio runs on unscaled time at the source's pitch and ends after the clip's length unless it loops.
        private void Update()
        {
            if (!isPlaying)
            {
                return;
            }
            if (clip == null)
            {
                isPlaying = false;
                return;
            }
            played += Time.unscaledDeltaTime * Mathf.Abs(pitch);
            if (played >= clip.length)
            {
                if (loop && clip.length > 0f)
                {
                    played %= clip.length;
                }
                else if (!loop)
                {
                    isPlaying = false;
                }
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name;

        public float normalizedTime { get; internal set; }
    }

    // No controller data here: every state lasts one second.
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private AnimatorStateInfo state;

        public void Play(string stateName) => Play(stateName, -1, 0f);

        public void Play(string stateName, int layer, float normalizedTime) =>
            state = new AnimatorStateInfo { name = stateName, normalizedTime = normalizedTime };

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => state;

        public void SetBool(string name, bool value) => parameters[name] = value;

        private void Update() => state.normalizedTime += Time.deltaTime;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool loop { get; set; } = true;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        // Placeholder clips have length 0; a host may give one a length.
        public double length { get; set; }
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        private double played;
        private int startFrame;

        public event EventHandler loopPointReached;

        private VideoClip m_Clip;

        // Play On Awake is on, the engine's default: a player enabled with a clip, or given one while enabled, plays it.
        public VideoClip clip
        {
            get => m_Clip;
            set
            {
                m_Clip = value;
                isPlaying = false;
                OnEnable();
            }
        }

        public RenderTexture targetTexture { get; set; }
        public Texture texture => targetTexture;
        public bool isLooping { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (!isPlaying)
            {
                played = 0;
                startFrame = Time.frameCount;
                isPlaying = true;
            }
        }

        private void OnEnable()
        {
            if (m_Clip != null && isActiveAndEnabled)
                Play();
        }

        // Video runs on unscaled time; the end is reached the frame after Play when there is no clip or it has no length.
        private void Update()
        {
            if (!isPlaying || Time.frameCount == startFrame)
            {
                return;
            }
            double len = clip != null ? clip.length : 0;
            played += Time.unscaledDeltaTime;
            if (played < len)
            {
                return;
            }
            if (isLooping && len > 0)
            {
                played -= len;
            }
            else
            {
                isPlaying = false;
            }
            loopPointReached?.Invoke(this);
        }
    }
}
