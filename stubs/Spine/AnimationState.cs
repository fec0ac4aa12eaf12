// Stand-in for Spine (spine-csharp runtime): AnimationState, TrackEntry, Animation, Event, written from the game's calls; not Spine's code.
using System;

namespace Spine
{
    public class ExposedList<T>
    {
        public T[] Items = new T[4];
        public int Count;

        internal void EnsureCount(int count)
        {
            if (Items.Length < count)
            {
                Array.Resize(ref Items, Math.Max(count, Items.Length * 2));
            }
            Count = Math.Max(Count, count);
        }
    }

    public class Animation
    {
        public Animation(string name, float duration) { Name = name; Duration = duration; }

        public string Name { get; }
        public float Duration { get; set; }
    }

    public class EventData
    {
        public EventData(string name) { Name = name; }
        public string Name { get; }
    }

    // Keyed animation events: the placeholder skeleton data has no event timelines, so Event is never raised here.
    public class Event
    {
        public Event(float time, EventData data) { Time = time; Data = data; }

        public EventData Data { get; }
        public float Time { get; }
    }

    public class AnimationStateData
    {
        public AnimationStateData(SkeletonData skeletonData) { SkeletonData = skeletonData; }
        public SkeletonData SkeletonData { get; }
    }

    public class TrackEntry
    {
        // Track time at the previous update; -1 before the first, so a zero-length window completes at once.
        internal float last = -1f;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
            AnimationEnd = animation.Duration;
        }

        public int TrackIndex { get; }
        public Animation Animation { get; }
        public bool Loop { get; set; }
        public float TimeScale { get; set; } = 1f;
        public float TrackTime { get; set; }
        public float Delay { get; set; }
        public float AnimationStart { get; set; }
        public float AnimationEnd { get; set; }
        public TrackEntry Next { get; internal set; }

        public event AnimationState.TrackEntryDelegate Start, End, Complete;
#pragma warning disable CS0067
        public event AnimationState.TrackEntryEventDelegate Event;
#pragma warning restore CS0067

        // Raises this entry's listeners, then the state's (0 Start, 1 End, 2 Complete).
        internal void Raise(int kind, AnimationState state)
        {
            (kind == 0 ? Start : kind == 1 ? End : Complete)?.Invoke(this);
            state.Raise(kind, this);
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public AnimationState(AnimationStateData data) { Data = data; }

        public AnimationStateData Data { get; }
        public float TimeScale { get; set; } = 1f;
        public ExposedList<TrackEntry> Tracks { get; } = new ExposedList<TrackEntry>();

        public event TrackEntryDelegate Start, End, Complete;
#pragma warning disable CS0067
        public event TrackEntryEventDelegate Event;
#pragma warning restore CS0067

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < Tracks.Count ? Tracks.Items[trackIndex] : null;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
            => SetAnimation(trackIndex, Data.SkeletonData.FindAnimation(animationName), loop);

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            TrackEntry entry = new TrackEntry(trackIndex, animation, loop);
            Replace(trackIndex, entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                TrackEntry first = SetAnimation(trackIndex, animationName, loop);
                first.TrackTime = -Math.Max(delay, 0f);
                return first;
            }
            while (last.Next != null)
            {
                last = last.Next;
            }
            // Unlike Spine, this adds the previous entry's duration for every delay. Spine uses a
            // positive delay as given and adds the previous duration only when the delay is 0 or
            // less; it also subtracts the mix time and, for a looping entry, rounds up to the next
            // loop end.
            TrackEntry entry = new TrackEntry(trackIndex, Data.SkeletonData.FindAnimation(animationName), loop);
            // It starts when the previous entry completes, after delay (measured on the previous entry's track time).
            entry.Delay = delay + last.AnimationEnd - last.AnimationStart;
            last.Next = entry;
            return entry;
        }

        public void ClearTracks()
        {
            for (int i = 0; i < Tracks.Count; i++)
            {
                ClearTrack(i);
            }
            Tracks.Count = 0;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < Tracks.Count)
            {
                Replace(trackIndex, null);
            }
        }

        // Advances every track by delta seconds (already scaled by the component); fires Complete, then starts queued entries.
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < Tracks.Count; i++)
            {
                TrackEntry entry = Tracks.Items[i];
                if (entry == null)
                {
                    continue;
                }
                // The small allowance keeps float sums of frame deltas (e.g. 30 × 1/30) from missing a whole-second crossing.
                float last = entry.last + 1e-5f;
                entry.TrackTime += delta * entry.TimeScale;
                entry.last = entry.TrackTime;
                float now = entry.TrackTime + 1e-5f, span = entry.AnimationEnd - entry.AnimationStart;
                int completes;
                if (entry.Loop && span > 0f)
                {
                    completes = (int)Math.Floor(now / span) - (int)Math.Floor(Math.Max(last, 0f) / span);
                }
                else if (entry.Loop)
                {
                    completes = 1;
                }
                else
                {
                    completes = now >= span && last < span ? 1 : 0;
                }
                // Spine raises Complete while applying the animation rather than in Update; this
                // stub has no Apply, so Complete listeners run from Update.
                for (int k = 0; k < completes && Tracks.Items[i] == entry; k++)
                {
                    entry.Raise(2, this);
                }
                TrackEntry next = entry.Next;
                if (next != null && i < Tracks.Count && Tracks.Items[i] == entry && now >= next.Delay)
                {
                    next.TrackTime = entry.TrackTime - next.Delay;
                    entry.Next = null;
                    Replace(i, next);
                }
            }
        }

        void Replace(int trackIndex, TrackEntry entry)
        {
            Tracks.EnsureCount(trackIndex + 1);
            TrackEntry old = Tracks.Items[trackIndex];
            Tracks.Items[trackIndex] = entry;
            if (old != null)
            {
                old.Next = null;
                // The replaced entry gets End at once. Spine would first raise Interrupt, and when
                // mixing it raises End only after the mix-out finishes; this stub has neither
                // Interrupt nor mixing.
                old.Raise(1, this);
            }
            entry?.Raise(0, this);
        }

        internal void Raise(int kind, TrackEntry entry) => (kind == 0 ? Start : kind == 1 ? End : Complete)?.Invoke(entry);
    }
}
