// Stand-in for the Spine runtime's animation playback (namespace Spine): Animation, AnimationState with its tracks and queue, TrackEntry, Event. Runs on the time it is given; an animation without data lasts Animation.DefaultDuration.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        // There is no animation data here: every named animation lasts this long.
        public const float DefaultDuration = 1f;

        public string name;
        public float duration;

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }

        public string Name { get { return name; } }

        public float Duration { get { return duration; } }

        public override string ToString()
        {
            return name;
        }
    }

    public class EventData
    {
        private readonly string name;

        public EventData(string name)
        {
            this.name = name;
        }

        public string Name { get { return name; } }

        public override string ToString()
        {
            return name;
        }
    }

    public class Event
    {
        private readonly EventData data;
        private readonly float time;

        public Event(float time, EventData data)
        {
            this.time = time;
            this.data = data;
        }

        public EventData Data { get { return data; } }

        public float Time { get { return time; } }

        public override string ToString()
        {
            return data.Name;
        }
    }

    public class TrackEntry
    {
        internal Animation animation;
        internal int trackIndex;
        internal bool loop;
        internal float trackTime;
        internal float delay;
        internal int completedCycles;
        public float timeScale = 1f;

        public Animation Animation { get { return animation; } }

        public bool Loop { get { return loop; } set { loop = value; } }

        public float TimeScale { get { return timeScale; } set { timeScale = value; } }

        public float TrackTime
        {
            get { return trackTime; }
            set
            {
                trackTime = value;
                completedCycles = CyclesAt(value);
            }
        }

        public event AnimationState.TrackEntryDelegate Complete;

        internal int CyclesAt(float time)
        {
            float duration = animation.duration;
            if (duration <= 0f)
            {
                return 0;
            }
            return (int)(time / duration);
        }

        internal void OnComplete() { if (Complete != null) Complete(this); }

        public override string ToString()
        {
            return animation == null ? "<none>" : animation.name;
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        public event TrackEntryDelegate Start, End, Complete;

        // raised by the events keyed in an animation; with no animation data there are none
#pragma warning disable CS0067
        public event TrackEntryEventDelegate Event;
#pragma warning restore CS0067

        private static readonly Animation EmptyAnimation = new Animation("<empty>", 0f);

        private readonly SkeletonData data;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();
        private readonly List<List<TrackEntry>> queues = new List<List<TrackEntry>>();
        public float TimeScale = 1f;

        public AnimationState(SkeletonData data)
        {
            this.data = data;
        }

        public SkeletonData Data { get { return data; } }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return SetAnimation(trackIndex, data.FindOrAddAnimation(animationName), loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            EnsureTrack(trackIndex);
            queues[trackIndex].Clear();
            TrackEntry entry = NewEntry(trackIndex, animation, loop, 0f);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        // Queued after the track's current/last entry; delay <= 0 means when that one's current cycle ends.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            return AddAnimation(trackIndex, data.FindOrAddAnimation(animationName), loop, delay);
        }

        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            EnsureTrack(trackIndex);
            TrackEntry entry = NewEntry(trackIndex, animation, loop, delay);
            List<TrackEntry> queue = queues[trackIndex];
            TrackEntry last = queue.Count > 0 ? queue[queue.Count - 1] : tracks[trackIndex];
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
                return entry;
            }
            if (delay <= 0f)
            {
                float duration = last.animation.duration;
                if (duration <= 0f)
                {
                    entry.delay = last == tracks[trackIndex] ? last.trackTime : 0f;
                }
                else if (last.loop)
                {
                    float played = last == tracks[trackIndex] ? last.trackTime : 0f;
                    entry.delay = duration * (1 + (int)(played / duration));
                }
                else
                {
                    entry.delay = Math.Max(duration, last == tracks[trackIndex] ? last.trackTime : 0f);
                }
                entry.delay += delay;
            }
            queue.Add(entry);
            return entry;
        }

        // The entry that plays on the track now, or null.
        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            return SetAnimation(trackIndex, EmptyAnimation, false);
        }

        // Advances every track by delta seconds: Complete after each cycle (once for a non-looped entry), then the queued entry takes over when its delay is reached.
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null)
                {
                    continue;
                }
                float trackDelta = delta * current.timeScale;
                current.trackTime += trackDelta;
                float duration = current.animation.duration;
                if (current.animation != EmptyAnimation || current.completedCycles == 0)
                {
                    int cycles = duration <= 0f ? 1 : current.CyclesAt(current.trackTime);
                    if (!current.loop)
                    {
                        cycles = Math.Min(cycles, 1);
                    }
                    while (current.completedCycles < cycles && tracks[i] == current)
                    {
                        current.completedCycles++;
                        FireComplete(current);
                    }
                }
                List<TrackEntry> queue = queues[i];
                while (tracks[i] == current && queue.Count > 0 && current.trackTime >= queue[0].delay)
                {
                    TrackEntry next = queue[0];
                    queue.RemoveAt(0);
                    float overshoot = current.trackTime - next.delay;
                    SetCurrent(i, next);
                    next.trackTime = overshoot;
                    current = next;
                }
            }
        }

        private TrackEntry NewEntry(int trackIndex, Animation animation, bool loop, float delay)
        {
            TrackEntry entry = new TrackEntry();
            entry.animation = animation;
            entry.trackIndex = trackIndex;
            entry.loop = loop;
            entry.delay = delay;
            return entry;
        }

        private void EnsureTrack(int trackIndex)
        {
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
                queues.Add(new List<TrackEntry>());
            }
        }

        private void SetCurrent(int trackIndex, TrackEntry entry)
        {
            TrackEntry old = tracks[trackIndex];
            tracks[trackIndex] = entry;
            if (old != null)
            {
                FireEnd(old);
            }
            if (Start != null)
            {
                Start(entry);
            }
        }

        private void FireEnd(TrackEntry entry)
        {
            if (End != null)
            {
                End(entry);
            }
        }

        private void FireComplete(TrackEntry entry)
        {
            entry.OnComplete();
            if (Complete != null)
            {
                Complete(entry);
            }
        }
    }
}
