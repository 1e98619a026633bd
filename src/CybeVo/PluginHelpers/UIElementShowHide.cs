/*
 * Shows or hides a DoozyUI element named by category and element name. The parameterless methods
 * use the serialized fields, which suits UnityEvent wiring, and the overloads take the values from
 * the caller.
 */
using UnityEngine;
using DoozyUI;

namespace CybeVo.PluginHelpers
{
    public class UIElementShowHide : MonoBehaviour
    {
        /// <summary>
        /// Used only by the parameterless methods; the overloads default to a non-instant action
        /// when no value is passed.
        /// </summary>
        [SerializeField] private bool instantAction;

        [SerializeField] private string categoryName = "Uncategorized";

        [SerializeField] private string elementName = "~Element Name~";

        public void ShowElement()
        {
            ShowElement(categoryName, elementName, instantAction);
        }

        public void ShowElement(string categoryName, string elementName, bool instantAction = false)
        {
            // UIManager takes the element name before the category, the reverse of this method's
            // parameter order.
            DoozyUI.UIManager.ShowUiElement(elementName, categoryName, instantAction);
        }

        public void HideElement()
        {
            HideElement(categoryName, elementName, instantAction);
        }

        public void HideElement(string categoryName, string elementName, bool instantAction = false)
        {
            DoozyUI.UIManager.HideUiElement(elementName, categoryName, instantAction);
        }
    }
}
