/*
 * Clamps a typed sell count to the amount the wallet holds, converts it to a price at the current
 * rate and reports it as a fraction of the total wallet price through OnCountUpdated.
 */
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
	public class SellInputCountValidation : MonoBehaviour
	{
		[SerializeField]
		private TradeWallet wallet;

		[Header("Reference Variables")]
		[SerializeField]
		private StringReference cryptoID;
		[Space]
		[SerializeField]
		private float MaxCost;
		[SerializeField]
		private float MinCost;
		[SerializeField]
		private FloatReference TotalWalletPrice;

		[Header("Events")]
		[SerializeField]
		private UnityEventWithFloatParams OnCountUpdated;

		[Header("Data Reference")]
		[SerializeField]
		private GraphDataCollection dataCollection;


		public void ValidateInputCount(string inputCount)
		{
			// float.Parse throws on empty or non-numeric text, so this overload suits only numeric
			// input.
			ValidateInputCount(float.Parse(inputCount));
		}

		public void ValidateInputCount(float inputCount)
		{
			// Without an initialized wallet holding the current coin, no event is raised.
			if (!wallet.Initialized || !wallet.ContainsItem(cryptoID.Value))
				return;

			TradeWalletItem item = wallet[cryptoID.Value];
			// The serialized MaxCost is overwritten on each call with the amount held.
			MaxCost = item.TotalAmount;

			float currentRate = dataCollection[cryptoID.Value].Rate;

			//Assign Input Value
			float currentValue = 0;
			// Example: holding 2 coins at rate 500 with a total wallet price of 1000, an input of
			// 3 clamps to 2, becomes 1000 and is reported as 1.
			if (inputCount > MaxCost)
				currentValue = MaxCost;
			else if (inputCount < MinCost)
				currentValue = MinCost;
			else
				currentValue = inputCount;

			//Get price of the count.
			currentValue *= currentRate;

			//Normalize to total wallet price
			currentValue /= TotalWalletPrice.Value;

			//Invoke OnCountUpdated Event
			if (OnCountUpdated != null)
				OnCountUpdated.Invoke(currentValue);
		}
	}
}
