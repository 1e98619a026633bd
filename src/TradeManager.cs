/*
 * Carries out buys and sells of coins against a shared cash variable and a trade wallet, using the
 * current rate from the graph data. Each trade first requires fresh data, then checks the amount
 * and the funds or holdings. It then records a receipt in the wallet, adjusts cash and raises the
 * success and completion events. A failed check raises onTransactionFailed with a message instead.
 * Trades can be called directly or arrive as global events carrying a coin id and amount, which
 * are subscribed on enable unless manual subscription is set.
 */
using UnityEngine;
using UnityEngine.Events;
using CybeVo;
using CybeVo.Events;

namespace CryptoKing
{
	public class TradeManager : MonoBehaviour
	{
		[Header("Required Fields")]
		[SerializeField]
		private GraphDataCollection dataCollection;

		[SerializeField]
		private FloatVariable currency;

		[SerializeField]
		private TradeWallet wallet;

		[Header("Events")]
		public UnityEvent onTransactionComplete;
		public UnityEventWithFloatParams onBuySuccess;
		public UnityEventWithFloatParams onSellSuccess;
		public UnityEventWithStringParams onTransactionFailed;

		[Header("Event Subscription")]
		[SerializeField]
		private bool isManualSubscription;

		[Space]
		[SerializeField]
		private string buyEventName = "OnCurrencyPurchased";
		[SerializeField]
		private string sellEventName = "OnCurrencySold";



		private void OnEnable()
		{
			// With manual subscription, another component must call SubscribeToEvents and
			// UnsubscribeFromEvents in pairs.
			if (isManualSubscription)
				return;

			SubscribeToEvents();
		}

		private void OnDisable()
		{
			if (isManualSubscription)
				return;

			UnsubscribeFromEvents();
		}

		public void SubscribeToEvents()
		{
			XMessaging.AddGlobalEventListener<string, float>(buyEventName, OnCryptoPurchased);
			XMessaging.AddGlobalEventListener<string, float>(sellEventName, OnCryptoSold);
		}

		public void UnsubscribeFromEvents()
		{
			XMessaging.RemoveGlobalEventListener<string, float>(buyEventName, OnCryptoPurchased);
			XMessaging.RemoveGlobalEventListener<string, float>(sellEventName, OnCryptoSold);
		}

		#region Methods
		public void Buy(string cryptoID, float amount)
		{
			// Stale data stops the trade before any rate is read.
			if (!dataCollection.IsValidForTransaction())
			{
				onTransactionFailed.Invoke("Cannot Process Transaction, Data Expired..");
				return;
			}

			//Get crypto rate from data collection
			float currentRate = dataCollection[cryptoID].Rate;

			// Example: 0.5 coins at rate 800 cost 400.
			float cost = amount * currentRate;

			if (amount <= 0)
			{
				if (onTransactionFailed != null)
					onTransactionFailed.Invoke("Indicate an amount to purchase");
				return;
			}

			// A non-positive rate also fails as insufficient funds. Spending the whole balance is
			// allowed, so with 400 in cash the trade above leaves 0.
			if (currentRate > 0 && cost <= currency.Value)
			{
				TradeReceipt receipt = new TradeReceipt(cryptoID, amount, currentRate);
				wallet.AddTransaction(receipt);

				//Update currency
				currency.AddValueWithNotification(-cost);

				// Listeners receive the cash change, which is negative for a buy.
				if (onBuySuccess != null)
					onBuySuccess.Invoke(-cost);

				if (onTransactionComplete != null)
					onTransactionComplete.Invoke();
			}
			else
			{
				if (onTransactionFailed != null)
					onTransactionFailed.Invoke("Insufficient Funds.");
			}
		}

		/// <summary>
		/// A coin never bought counts as 0 held, so selling it fails as insufficient funds.
		/// </summary>
		public void Sell(string cryptoID, float amount)
		{
			if (!dataCollection.IsValidForTransaction())
			{
				onTransactionFailed.Invoke("Cannot Process Transaction, Data Expired..");
				return;
			}

			//Get crypto rate from data collection
			float currentRate = dataCollection[cryptoID].Rate;

			float amountAsCash = amount * currentRate;
			// Holdings are the wallet's running total for the coin.
			float cryptoWalletAmount = wallet.ContainsItem(cryptoID) ? wallet[cryptoID].TotalAmount : 0;

			// Selling exactly the amount held is allowed, nothing or less is not; the receipt records a
			// negative amount.
			if (currentRate > 0 && amount > 0 && amount <= cryptoWalletAmount)
			{
				TradeReceipt receipt = new TradeReceipt(cryptoID, -amount, currentRate);
				wallet.AddTransaction(receipt);

				// Example: selling 1 coin at rate 1200 adds 1200 to cash and passes 1200 to
				// onSellSuccess.
				currency.AddValueWithNotification(amountAsCash);

				if (onSellSuccess != null)
					onSellSuccess.Invoke(amountAsCash);

				if (onTransactionComplete != null)
					onTransactionComplete.Invoke();
			}
			else
			{
				if (onTransactionFailed != null)
					onTransactionFailed.Invoke("Insufficient Funds.");
			}
		}
		#endregion

		public void BuyBitcoin()
		{
			// Fixed one-coin trade under the id BTC; it runs the same checks as Buy.
			Buy("BTC", 1);
		}

		public void SellBitcoin()
		{
			Sell("BTC", 1);
		}

		/// <summary>
		/// The global event handlers only forward to the public trade methods.
		/// </summary>
		private void OnCryptoPurchased(string cryptoID, float amount)
		{
			Buy(cryptoID, amount);
		}

		private void OnCryptoSold(string cryptoID, float amount)
		{
			Sell(cryptoID, amount);
		}
	}
}
