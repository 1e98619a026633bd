/*
 * Keeps the sell-screen variables in step. A change in the chosen cost, or a refresh of the rate
 * data, converts the cost into a coin count at the current rate, then refreshes the wallet count
 * and wallet price for the selected coin. Selling broadcasts a global event carrying the coin id
 * and count for other components to act on; this class does not change the wallet itself.
 * Subscription happens on enable and is undone on disable.
 */
using UnityEngine;
using UnityEngine.Events;
using CybeVo;
using CybeVo.Events;

namespace CryptoKing
{
	public class SellManager : MonoBehaviour
	{
		[Header("Sell Settings")]
		[SerializeField]
		private FloatVariable currentCost;
		[SerializeField]
		private FloatVariable currentCount;

		[Space]
		[SerializeField]
		private FloatVariable cryptoWalletCount;
		[SerializeField]
		private FloatVariable cryptoWalletPrice;

		[Space]
		[SerializeField]
		private TradeWallet wallet;

		[Header("Variable References")]
		[SerializeField]
		private StringReference cryptoID;
		[SerializeField]
		private GraphDataCollection dataCollection;

		[Header("Update Settings")]
		[SerializeField]
		private bool isManualSubscription;

		[Header("Events")]
		[SerializeField]
		private UnityEvent OnSellSuccess;
		[SerializeField]
		private UnityEvent OnSellFailed;

		[Header("Event Settings")]
		[SerializeField]
		private string OnSoldEventName = "OnCurrencyPurchased";


		private void OnEnable()
		{
			SubscribeToEvents();
		}

		private void OnDisable()
		{
			UnsubscribeFromEvents();
		}

		public void SubscribeToEvents()
		{
			currentCost.OnValueChanged += OnCostUpdated;
			dataCollection.OnCollectionUpdated += OnCollectionUpdated;
		}

		public void UnsubscribeFromEvents()
		{
			currentCost.OnValueChanged -= OnCostUpdated;
			dataCollection.OnCollectionUpdated -= OnCollectionUpdated;
		}

		public void UpdateCost()
		{
			// Re-runs the conversion with the current cost, which is what a rate refresh triggers.
			OnCostUpdated(currentCost.Value);
		}

		/// <summary>
		/// When the coin is absent, both the count and the price are reset to 0.
		/// </summary>
		public void UpdateCryptoWalletCount()
		{
			// Nothing is written before the wallet is initialized, so both variables keep their
			// previous values.
			if (wallet.Initialized)
			{
				if (wallet.ContainsItem(cryptoID.Value))
				{
					TradeWalletItem item = wallet[cryptoID.Value];
					cryptoWalletCount.SetValueWithNotification(item.TotalAmount);

					// Example: 2 coins at rate 500 give a wallet price of 1000.
					float walletPrice = item.TotalAmount * dataCollection[cryptoID.Value].Rate;
					cryptoWalletPrice.SetValueWithNotification(walletPrice);
				}
				else
				{
					cryptoWalletCount.SetValueWithNotification(0);
					cryptoWalletPrice.SetValueWithNotification(0);
				}
			}
		}

		public void SellCurrency()
		{
			SellCurrency(cryptoID.Value, currentCount.Value);
		}

		public void SellCurrency(string cryptoID, float amount)
		{
			// Zero or negative counts go straight to OnSellFailed without broadcasting.
			if (amount > 0)
			{
				XMessaging.BroadcastGlobalEvent(OnSoldEventName, cryptoID, amount);
				if (OnSellSuccess != null)
					OnSellSuccess.Invoke();
			}
			else
			{
				if (OnSellFailed != null)
					OnSellFailed.Invoke();
			}
		}

		private void OnCollectionUpdated()
		{
			UpdateCost();
		}

		private void OnCostUpdated(float value)
		{
			//Get crypto rate from data collection
			float currentRate = dataCollection[cryptoID.Value].Rate;

			float currentValue = 0;

			// A zero or negative rate leaves the count unchanged instead of dividing by it; the
			// wallet variables are still refreshed below.
			if (currentRate > 0)
			{
				float inverseRate = 1 / currentRate;

				// Example: a cost of 250 at rate 500 gives a count of 0.5.
				currentValue = value * inverseRate;
				currentCount.SetValueWithNotification(currentValue);
			}

			UpdateCryptoWalletCount();
		}
	}
}
