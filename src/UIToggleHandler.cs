/*
 * Splits a boolean state into two inspector events, raising OnStateEnabled for true and
 * OnStateDisabled for false, so it can take a toggle's bool directly.
 */
using UnityEngine;

namespace CryptoKing
{
    public class UIToggleHandler : MonoBehaviour
    {
        #region Inspector Variables

        [SerializeField] UnityEngine.Events.UnityEvent OnStateEnabled;
        [SerializeField] UnityEngine.Events.UnityEvent OnStateDisabled;

        #endregion

        #region Public API

        public void UpdateState(bool isOn)
        {
            if (isOn)
            {
                OnStateEnabled?.Invoke();
            }
            else
            {
                OnStateDisabled?.Invoke();
            }
        }
		#endregion
    }
}
