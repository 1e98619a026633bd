/*
 * Plays the hands animation on track 0 of the attached SkeletonGraphic. The sequence is an
 * idle-to-typing transition, one or more typing cycles, a typing-to-idle transition, and then a
 * looping idle. Animate starts the sequence when none is running. Otherwise it restarts an expiry
 * timer, and the typing loop repeats while that timer is pending. The two coroutine handles are
 * the shared state, and null means not running.
 */
using System.Collections;
using UnityEngine;
using Spine;
using Spine.Unity;
using CybeVo;

namespace CryptoKing
{
    [RequireComponent(typeof(SkeletonGraphic))]
    public class HandsController : MonoBehaviour
    {
        #region Configuration Fields
        /// <summary>
        /// Seconds after the latest extra Animate call during which typing cycles keep repeating.
        /// </summary>
        [Header("Configuration Fields"), SerializeField]
        private float inputExpiry;
        #endregion

        #region Required Fields
        [Header("Required Fields"), SerializeField]
        private SkeletonGraphic skeletonGraphic;
        #endregion

        #region Private Fields
        private bool isTyping;
        /// <summary>
        /// Non-null while DoAnimate runs; DoAnimate clears it itself as its last step.
        /// </summary>
        private Coroutine typingAnimationCoroutine;
        /// <summary>
        /// Non-null while the expiry timer is pending; the typing loop reads it after each cycle.
        /// </summary>
        private Coroutine typingQueueCoroutine;
        #endregion

        #region Animation Names
        [Header("Animation Names")]
        [SpineAnimation]
        public string idleAnimationName = string.Empty;
        [SpineAnimation]
        public string typingAnimationName = string.Empty;
        [Header("Animation Transition Names")]
        [SpineAnimation]
        public string idleToTypingTransitionName = string.Empty;
        [SpineAnimation]
        public string typingToIdleTransitionName = string.Empty;
        #endregion

        #region Public Methods
        /// <summary>
        ///     Animates the hands from idle to typing.
        /// </summary>
        public void Animate()
        {
            // The first call starts no timer, so with no further call the typing animation plays
            // once.
            if (typingAnimationCoroutine == null)
            {
                typingAnimationCoroutine = StartCoroutine(DoAnimate());
                return;
            }

            if (typingQueueCoroutine != null)
            {
                // Stopping the old timer restarts the window. With inputExpiry 0.5 and a second
                // call at 0.3 s, typing goes on until the first cycle that ends after 0.8 s.
                StopCoroutine(typingQueueCoroutine);
            }
            typingQueueCoroutine = StartCoroutine(TypingQueueExpiry());
        }
        #endregion

        #region Private Methods
        /// <summary>
        ///     Grabs the required components.
        /// </summary>
        private void Reset()
        {
            // Reset runs when the component is added or reset in the Editor.
            this.InitializeComponentVar(ref skeletonGraphic);
        }

        /// <summary>
        ///     Does animate the hands for typing, back and forth.
        /// </summary>
        private IEnumerator DoAnimate()
        {
            TrackEntry typingTransitionEntry 
                = skeletonGraphic.AnimationState.SetAnimation(0, idleToTypingTransitionName, false);
            // Typing starts only after the transition has fully played.
            yield return new WaitForSpineAnimationComplete(typingTransitionEntry);

            // The do-while plays at least one typing cycle before it checks the timer.
            do
            {
                TrackEntry typingEntry 
                    = skeletonGraphic.AnimationState.SetAnimation(0, typingAnimationName, false);
                yield return new WaitForSpineAnimationComplete(typingEntry);
            } while (typingQueueCoroutine != null);

            TrackEntry idleTransitionEntry
                = skeletonGraphic.AnimationState.SetAnimation(0, typingToIdleTransitionName, false);
            yield return new WaitForSpineAnimationComplete(idleTransitionEntry);

            // Looping keeps the idle pose until the next sequence replaces it.
            skeletonGraphic.AnimationState.SetAnimation(0, idleAnimationName, true);

            // Cleared last, so Animate calls during the closing transition do not start a second
            // sequence.
            typingAnimationCoroutine = null;
        }

        /// <summary>
        ///     Waits for the input queue expiry.
        /// </summary>
        private IEnumerator TypingQueueExpiry()
        {
            yield return new WaitForSeconds(inputExpiry);

            typingQueueCoroutine = null;
        }
        #endregion
    }
}
