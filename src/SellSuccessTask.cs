/*
 * NodeCanvas action that writes a congratulation message containing the sold price into a
 * blackboard string, then finishes successfully in the same execution.
 */
using UnityEngine;
using NodeCanvas.Framework;

namespace CryptoKing
{
	public class SellSuccessTask : ActionTask
	{
		public BBParameter<float> priceSold;
		public BBParameter<string> msgContainer;


		protected override void OnExecute()
		{
			msgContainer.value = "Awesome! You just made your first selling and you have earned " + priceSold.value + " of King Coin.";
		
			EndAction(true);
		}
	}
}
