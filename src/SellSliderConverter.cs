/*
 * Turns a slider fraction into a cost by rounding it to the configured number of decimal places
 * and scaling it by the wallet value, so 0.5 of a wallet worth 1000 sets the cost to 500.
 */
using UnityEngine;
using CybeVo;


namespace CryptoKing
{
	public class SellSliderConverter : MonoBehaviour
	{
		[SerializeField]
		private FloatReference walletValue;

		[SerializeField]
		private FloatVariable currentCost;

		[SerializeField]
		private int roundOffToDecimalPlaces = 2;


		public void SetCurrentCost(float value)
		{
			float currentCostFromValue = FloatExtensions.RoundDecimal(value, roundOffToDecimalPlaces) * walletValue.Value;
			currentCost.SetValueWithNotification(currentCostFromValue);
		}
	}
}
