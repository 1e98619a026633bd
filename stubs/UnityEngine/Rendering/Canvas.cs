// Stand-in for Unity's Canvas and CanvasGroup (no renderer here): the values the game sets, kept for reading.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        private Camera m_WorldCamera;

        public Camera worldCamera
        {
            get { return m_WorldCamera; }
            set { m_WorldCamera = value; }
        }
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;

        /// <summary>Kept within 0..1.</summary>
        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = value < 0f ? 0f : value > 1f ? 1f : value; }
        }
    }
}
