/*
 * Broadcasts mining and upgrade success as global messages only while the tutorial flag is set;
 * otherwise both calls return without effect.
 */
using UnityEngine;
using CybeVo;
using CybeVo.Events;


namespace CryptoKing
{
	public class TutorialMiningController : MonoBehaviour
	{
		[SerializeField]
		private BoolVariable tutorialOngoing;

		public void DetectMiningSuccess()
		{
			if (!tutorialOngoing.Value)
				return;

			XMessaging.BroadcastGlobalEvent(GameMessages.MiningSuccessful);
		}

		public void DetectUpgradeSuccess()
		{
			if (!tutorialOngoing.Value)
				return;

			XMessaging.BroadcastGlobalEvent(GameMessages.UpdateSuccessful);
		}
	}
}
