// Stand-in for DoozyUI's UIElement and UIManager (the package is not available here): visibility by name and category.
using UnityEngine;

namespace DoozyUI
{
    /// <summary>
    /// A panel found by elementName and elementCategory. It starts visible; Show marks it visible and Hide not.
    /// No animation plays here, so instantAction changes nothing.
    /// </summary>
    public class UIElement : MonoBehaviour
    {
        public string elementName = string.Empty;
        public string elementCategory = string.Empty;

        private bool visible = true;

        public bool isVisible
        {
            get { return visible; }
        }

        public void Show(bool instantAction)
        {
            visible = true;
        }

        public void Hide(bool instantAction)
        {
            visible = false;
        }
    }

    public static class UIManager
    {
        /// <summary>Shows every live UIElement (active or not) with that name and category.</summary>
        public static void ShowUiElement(string elementName, string elementCategory, bool instantAction = false)
        {
            foreach (var element in Find(elementName, elementCategory))
                element.Show(instantAction);
        }

        public static void HideUiElement(string elementName, string elementCategory, bool instantAction = false)
        {
            foreach (var element in Find(elementName, elementCategory))
                element.Hide(instantAction);
        }

        private static System.Collections.Generic.List<UIElement> Find(string elementName, string elementCategory)
        {
            return UnityEngine.Object.AllLive<UIElement>().FindAll(
                e => e.elementName == elementName && e.elementCategory == elementCategory);
        }
    }
}
