// Stand-in for TextMesh Pro's TMPro.TextMeshProUGUI (the package is not available here): a Graphic holding its text.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        [UnityEngine.SerializeField] private string m_text = string.Empty;

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public void SetText(string sourceText)
        {
            m_text = sourceText;
        }
    }
}
