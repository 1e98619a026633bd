// Stand-in for Spine's Unity components (Spine.Unity: SkeletonGraphic, WaitForSpineAnimationComplete, [SpineAnimation]).
using System;
using UnityEngine;

namespace Spine.Unity
{
    // Draws nothing; its Update advances its AnimationState by Time.deltaTime.
    public class SkeletonGraphic : MonoBehaviour
    {
        [NonSerialized] private Spine.AnimationState state;

        public Spine.AnimationState AnimationState
        {
            get { return state ?? (state = new Spine.AnimationState()); }
        }

        private void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }

    // Waits until the entry has completed (an entry replaced before completing never does).
    public class WaitForSpineAnimationComplete : CustomYieldInstruction
    {
        private readonly TrackEntry entry;

        public WaitForSpineAnimationComplete(TrackEntry trackEntry)
        {
            entry = trackEntry ?? throw new ArgumentNullException(nameof(trackEntry));
        }

        public override bool keepWaiting
        {
            get { return !entry.IsComplete; }
        }
    }

    // Inspector-only: marks a string field as a Spine animation name.
    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimationAttribute : PropertyAttribute
    {
    }
}
