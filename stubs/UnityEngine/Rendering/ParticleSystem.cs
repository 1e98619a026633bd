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

        /// <summary>Starts this system and, withChildren, every ParticleSystem below it.</summary>
        public void Play(bool withChildren = true)
        {
            SetPlaying(withChildren, true);
        }

        public void Stop(bool withChildren = true)
        {
            SetPlaying(withChildren, false);
        }

        private void SetPlaying(bool withChildren, bool value)
        {
            playing = value;
            if (!withChildren)
                return;
            foreach (var system in GetComponentsInChildren<ParticleSystem>(true))
                system.playing = value;
        }
    }
}
