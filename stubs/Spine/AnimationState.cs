// Stand-in for the Spine runtime's AnimationState and TrackEntry (Spine; the runtime is not available here).
using System;
using System.Collections.Generic;
using StandIns;

namespace Spine
{
    // Plays one entry per track; Update advances every current entry by the given time.
    public class AnimationState
    {
        private readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        // Replaces the track's current entry; the replaced entry stops advancing.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (string.IsNullOrEmpty(animationName))
            {
                throw new ArgumentException("Animation not found: \"" + animationName + "\"");
            }
            TrackEntry entry = new TrackEntry(animationName, loop, AnimationDurations.Default);
            tracks[trackIndex] = entry;
            return entry;
        }

        // Host: the entry playing on a track, null when none.
        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            return tracks.TryGetValue(trackIndex, out entry) ? entry : null;
        }

        public void Update(float delta)
        {
            foreach (TrackEntry entry in tracks.Values)
            {
                entry.TrackTime += delta;
            }
        }
    }

    public class TrackEntry
    {
        internal TrackEntry(string animationName, bool loop, float duration)
        {
            AnimationName = animationName;
            Loop = loop;
            Duration = duration;
        }

        public string AnimationName { get; }
        public bool Loop { get; }
        public float Duration { get; }
        public float TrackTime { get; internal set; }

        // Complete once its duration has played; a looping entry completes at the end of its first loop (and each after).
        public bool IsComplete
        {
            get { return TrackTime >= Duration; }
        }
    }

    // The duration in seconds of every animation, set by the host.
    internal static class AnimationDurations
    {
        internal const float StartDefault = 1f;
        internal static float Default = StartDefault;

        static AnimationDurations()
        {
            Host.RegisterReset(() => Default = StartDefault);
        }
    }
}
