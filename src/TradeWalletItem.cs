/*
 * Aggregates the receipts for one coin into a running amount, an average cost and a list of
 * timestamps. Each added receipt updates the totals and keeps the timestamps sorted ascending. If
 * a handler is attached, it is then asked for an estimated gain over the span from the earliest to
 * the latest timestamp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
	[Serializable]
	public class TradeWalletItem
	{
		[Header("Wallet Item Details")]
		[SerializeField]
		private string cryptoID;
		[SerializeField]
		private float totalAmount;
		[SerializeField]
		private float averageCost;
		[SerializeField]
		private float estimatedGain;

		/// <summary>
		/// Kept in ascending order after each AddReceipt; its first and last entries bound the
		/// range passed to the gain handler.
		/// </summary>
		private List<int> transactionTimestamps;

		public TradeWalletItem(TradeReceipt initialReceipt)
		{
			cryptoID = initialReceipt.cryptoID;
			totalAmount = initialReceipt.amount;
			averageCost = initialReceipt.cost;
			estimatedGain = 0;
			transactionTimestamps = new List<int>();
			transactionTimestamps.Add(initialReceipt.timestamp);
		}

		/// <summary>
		/// Receives the coin id and the earliest and latest timestamps; its return value becomes
		/// EstimatedGain.
		/// </summary>
		public event Func<string, int, int, float> OnCalculateEstimatedGain;

		public string CryptoID
		{
			get { return cryptoID; }
		}

		public float TotalAmount
		{
			get { return totalAmount; }
		}

		public float AverageCost
		{
			get { return averageCost; }
		}

		public float EstimatedGain
		{
			get { return estimatedGain; }
		}

		public void AddReceipt(TradeReceipt receipt)
		{
			totalAmount += receipt.amount;
			// Each receipt counts for half of the new average, whatever its amount: costs of 800
			// then 1200 give 1000, and a third receipt at 1000 keeps 1000.
			averageCost = (averageCost + receipt.cost) / 2;
			transactionTimestamps.Add(receipt.timestamp);

			SortTransactions();
			// With no handler attached, the gain keeps its previous value, which starts at 0.
			if (OnCalculateEstimatedGain != null)
				estimatedGain = OnCalculateEstimatedGain(receipt.cryptoID, transactionTimestamps.First(), transactionTimestamps.Last());
		}

		private void SortTransactions()
		{
			int count = transactionTimestamps.Count;
			// Exchange sort that compares every pair; with one timestamp it does nothing.
			for (int a = 0; a < count; a++)
			{
				for (int b = a + 1; b < count; b++)
				{
					if (transactionTimestamps[a] > transactionTimestamps[b])
					{
						int tempValue = transactionTimestamps[a];
						transactionTimestamps[a] = transactionTimestamps[b];
						transactionTimestamps[b] = tempValue;
					}
				}
			}
		}
	}
}
