/*
 * Relays two global instruction events into inspector events. The enabled event carries text that
 * is passed to OnInstructionShown, and the disabled event, which has no payload, raises
 * OnInstructionHidden. Listening starts on enable and stops on disable unless manual subscription
 * is set, in which case the public methods must be called in pairs.
 */
using UnityEngine;
using UnityEngine.Events;

using CybeVo;
using CybeVo.Events;


namespace CryptoKing
{
	public class TutorialInstructionController : MonoBehaviour
	{
		[SerializeField]
		private bool isManualSubscription;

		[Header("Events")]
		[SerializeField]
		private UnityEventWithStringParams OnInstructionShown;

		[SerializeField]
		private UnityEvent OnInstructionHidden;


		[Header("Event Settings")]
		[SerializeField]
		private string enabledEvent = "OnInstructionEnabled";

		[SerializeField]
		private string disabledEvent = "OnInstructionDisabled";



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
			XMessaging.AddGlobalEventListener<string>(enabledEvent, OnInstructionEnabled);
			// Registered without a type argument, so it is removed the same way below.
			XMessaging.AddGlobalEventListener(disabledEvent, OnInstructionDisabled);
		}

		public void UnsubscribeFromEvents()
		{
			XMessaging.RemoveGlobalEventListener<string>(enabledEvent, OnInstructionEnabled);
			XMessaging.RemoveGlobalEventListener(disabledEvent, OnInstructionDisabled);
		}

		private void OnInstructionEnabled(string text)
		{
			if(OnInstructionShown!=null)
				OnInstructionShown.Invoke(text);
		}

		private void OnInstructionDisabled()
		{
			if (OnInstructionHidden != null)
				OnInstructionHidden.Invoke();
		}
	}
}
