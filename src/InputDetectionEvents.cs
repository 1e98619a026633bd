/*
 * Switches input detection on or off for every InputDetectionProcessor registered with this asset.
 * Processors add themselves in OnEnable and remove themselves in OnDisable.
 */
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    [CreateAssetMenu(menuName = "Crypto King/Serialized Events/Input Events")]
    public class InputDetectionEvents : SerializedEvent<InputDetectionProcessor>
    {
        #region Public Methods
        /// <summary>
        ///     Activates detection for all touches
        /// </summary>
        public void Activate()
        {
            // Only processors registered at call time change; one enabled later keeps its own
            // active value.
            eventListeners.ForEach(inputDetectionProcessor =>
            {
                inputDetectionProcessor.SetInputDetectionStatus(true);
            });
        }

        /// <summary>
        ///     Deactivates detection for all touches.
        /// </summary>
        public void Deactivate()
        {
            eventListeners.ForEach(inputDetectionProcessor =>
            {
                inputDetectionProcessor.SetInputDetectionStatus(false);
            });
        }
        #endregion
    }
}
