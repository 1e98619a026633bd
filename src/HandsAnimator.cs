using UnityEngine;

namespace CryptoKing
{
    /// <summary>
    /// Needs both hand transforms assigned; with equal starting heights the swap has no visible
    /// effect.
    /// </summary>
    public class HandsAnimator : MonoBehaviour
    {
        #region Required Fields
        [Header("Required Fields"), SerializeField]
        private Transform leftHandTransform;
        [SerializeField]
        private Transform rightHandTransform;
        #endregion

        #region Public Methods
        /// <summary>
        ///     Animates the hands of the user, in a button mashing style.
        /// </summary>
        /// <remarks>
        ///     The interface of this method is designed according to the button triggered event
        ///     to automatically connect in the Unity Editor.
        /// </remarks>
        public void AnimateHands()
        {
            // The left hand's height is saved first because the next step overwrites it; the two
            // hands swap heights, so each call flips which hand is raised.
            float lastLeftYPosition = leftHandTransform.localPosition.y;

            leftHandTransform.localPosition = new Vector3(
                leftHandTransform.localPosition.x,
                rightHandTransform.localPosition.y,
                leftHandTransform.localPosition.z);

            rightHandTransform.localPosition = new Vector3(
                rightHandTransform.localPosition.x,
                lastLeftYPosition,
                rightHandTransform.localPosition.z);
        }
        #endregion
    }
}
