// Stand-in for Unity's ParticleSystem (no renderer here): only whether each system is playing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        /// <summary>Starts this system only: the game passes withChildren false.</summary>
        public void Play(bool withChildren)
        {
            playing = true;
        }

        public void Stop(bool withChildren)
        {
            playing = false;
        }
    }
}
