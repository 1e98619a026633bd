// Stand-in host part for Spine: the animation durations a skeleton's data would hold.
using System;
using Spine;

namespace StandIns
{
    public static partial class Host
    {
        // Sets the duration of every animation, in seconds (1 second at start).
        public static void SetSpineDefaultDuration(float seconds)
        {
            if (seconds < 0f)
            {
                throw new ArgumentOutOfRangeException(nameof(seconds));
            }
            AnimationDurations.Default = seconds;
        }
    }
}
