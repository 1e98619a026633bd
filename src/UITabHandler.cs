/*
 * Forwards focus and unfocus calls for one tab to inspector-wired events, so the response to each
 * state is set up entirely in the scene.
 */
using UnityEngine;

namespace CryptoKing
{
    public class UITabHandler : MonoBehaviour
    {
        #region Inspector Variables

        [SerializeField] int tabIndex;
        
        [Space]
        [SerializeField] UnityEngine.Events.UnityEvent OnTabFocused;
        [SerializeField] UnityEngine.Events.UnityEvent OnTabUnfocused;

        #endregion
        
        #region Public Methods

        public void FocusTab()
        {
            OnTabFocused?.Invoke();
        }

        public void UnfocusTab()
        {
            OnTabUnfocused?.Invoke();
        }
        
        #endregion
    }
}
