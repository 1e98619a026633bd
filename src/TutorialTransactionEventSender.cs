/*
 * Broadcasts tutorial sell and buy results as global float events. The buy cost is negated, so an
 * argument of -400 goes out as 400.
 */
using UnityEngine;

using CybeVo.Events;


namespace CryptoKing
{
	public class TutorialTransactionEventSender : MonoBehaviour
	{
		[SerializeField]
		private string sellEvent = "SELL_SUCCESS";

		[SerializeField]
		private string buyEvent = "BUY_SUCCESS";


		public void SendSellSuccessEvent(float transactionCost)
		{
			XMessaging.BroadcastGlobalEvent(sellEvent, transactionCost);
		}

		public void SendBuySuccessEvent(float transactionCost)
		{
			XMessaging.BroadcastGlobalEvent(buyEvent, -transactionCost);
		}
	}
}
