/*
 * Listens for a global sell-success event carrying a float, stores that value in a NodeCanvas
 * blackboard variable and passes it on through OnSellSuccess. UpdateTransactionCost writes the
 * total earnings into the same variable, so whichever of the two ran last decides what the
 * blackboard holds.
 */
using UnityEngine;
using UnityEngine.Events;
using NodeCanvas.Framework;
using CybeVo;
using CybeVo.Events;

namespace CryptoKing
{
	public class TutorialTransactionEventReceiver : MonoBehaviour
	{
		[Space]
		[SerializeField]
		private Blackboard bb;
		[SerializeField]
		private FloatReference totalEarnings;

		[Space]
		[SerializeField]
		private bool isManualSubscription;

		[Header("Events")]
		[SerializeField]
		private UnityEventWithFloatParams OnSellSuccess;

		/// <summary>
		/// Default matches the sell event name used by the tutorial sender.
		/// </summary>
		[SerializeField]
		private string sellSuccess = "SELL_SUCCESS";

		[SerializeField]
		private string variableName = "transactionCost";


		private void OnEnable()
		{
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
			XMessaging.AddGlobalEventListener<float>(sellSuccess, SellSuccessReceived);
		}

		public void UnsubscribeFromEvents()
		{
			XMessaging.RemoveGlobalEventListener<float>(sellSuccess, SellSuccessReceived);
		}

		public void UpdateTransactionCost()
		{
			bb.SetValue(variableName, totalEarnings.Value);
		}

		private void SellSuccessReceived(float transactionCost)
		{
			bb.SetValue(variableName, transactionCost);

			if(OnSellSuccess!=null)
				OnSellSuccess.Invoke(transactionCost);
		}
	}
}
