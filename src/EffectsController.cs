/*
 * Plays or stops every listed particle system together. It plays on enable only when autoPlay is
 * set, and it stops on every disable.
 */
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    [RequireComponent(typeof(ParticleSystem))]
    public class EffectsController : MonoBehaviour
    {
        #region Configuration Fields

        [Header("Configuration Fields")]
        [SerializeField]
        private bool autoPlay;

        #endregion

        #region Required Fields

        [Header("Required Fields")]
        [SerializeField]
        private ParticleSystem[] particles;

        #endregion

        #region Public Methods

        public void Play()
        {
            particles.LoopAscending((index, particle) =>
            {
                // Passing false leaves each system's children alone, so a child system plays only
                // if it is in the array itself.
                particle.Play(false);
            });
        }

        public void Stop()
        {
            particles.LoopAscending((index, particle) =>
            {
                particle.Stop(false);
            });
        }

        #endregion

        private void OnEnable()
        {
            if (autoPlay)
                Play();
        }

        private void OnDisable()
        {
            Stop();
        }
    }
}
