/*
 * Changes a shared float currency through its notifying setters; AddCoins also raises OnCoinsAdded
 * with the added amount, which SetCoins does not.
 */
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    public class CurrencyModifier : MonoBehaviour
    {
        #region Inspector Variables

        [SerializeField] FloatVariable currency;

		[Header("Events")]
		[SerializeField] UnityEventWithFloatParams OnCoinsAdded;

		#endregion

		#region Public Methods

        public void SetCoins(float amount)
        {
            currency.SetValueWithNotification(amount);
        }

        public void AddCoins(float amount)
        {
            currency.AddValueWithNotification(amount);
            // Raised after the variable changes, and passes the delta rather than the new total.
            OnCoinsAdded?.Invoke(amount);
        }

		#endregion
	}
}
