// Stand-in for Unity's UnityEngine.UI Selectable, Button, Slider and ScrollRect (the UI package is not available here).
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }

    public class Button : Selectable
    {
    }

    /// <summary>The value stays within minValue..maxValue; changing a bound clamps it again.</summary>
    public class Slider : Selectable
    {
        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value = 0f;

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; this.value = m_Value; }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; this.value = m_Value; }
        }

        public float value
        {
            get { return m_Value; }
            set { m_Value = value < m_MinValue ? m_MinValue : value > m_MaxValue ? m_MaxValue : value; }
        }
    }

    /// <summary>The game only requires it on its scroll views and reads no member of it.</summary>
    public class ScrollRect : MonoBehaviour
    {
    }
}
