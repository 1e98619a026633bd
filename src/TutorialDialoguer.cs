/*
 * Drives the tutorial dialogue box. It sets the avatar sprite and the text, either typed out by
 * the TextRevealer or assigned at once to the text field, and raises show and hide events for
 * whatever animates the box. It also broadcasts global instruction messages under event names set
 * in the inspector. The StringVariable overloads pass the variable's Value on.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CybeVo;
using CybeVo.Events;

namespace CryptoKing
{
	public class TutorialDialoguer : MonoBehaviour
	{
		#region Inspector Variables

		[Header("Required Fields")]
		[SerializeField] Image tutorialAvatar;
		[SerializeField] TextMeshProUGUI tutorialText;
		[SerializeField] TextRevealer textRevealer;

		[Header("Events")]
		[SerializeField] UnityEngine.Events.UnityEvent OnTutorialShow;
		[SerializeField] UnityEngine.Events.UnityEvent OnTutorialHide;


		[Header("Tutorial Instructions")]
		[SerializeField] string ShowInstructionsEvent = "OnInstructionEnabled";
		[SerializeField] string HideInstructionsEvent = "OnInstructionDisabled";

		#endregion

		#region Public API

		public void ShowTutorial()
		{
			OnTutorialShow?.Invoke();
		}

		public void HideTutorial()
		{
			OnTutorialHide?.Invoke();
		}

		public void SetAndShowTutorial(Sprite avatar, StringVariable myText, bool animated = true)
		{
			SetAndShowTutorial(avatar, myText.Value, animated);
		}

		/// <summary>
		/// Fields are set before the show event, so its listeners see the new avatar and text.
		/// </summary>
		public void SetAndShowTutorial(Sprite avatar, string myText, bool animated)
		{
			SetTutorialFields(avatar, myText, animated);
			ShowTutorial();
		}

		public void SetTutorialText(StringVariable myText, bool animated = true)
		{
			SetTutorialText(myText.Value, animated);
		}

		public void SetTutorialText(string myText, bool animated = true)
		{
			// TextRevealer.SetText returns without change while a reveal is running or when the
			// message is empty, so animated text can be ignored in those cases.
			if(animated)
			{
				textRevealer.SetText(myText);
				return;
			}

			tutorialText.text = myText;			
		}

		public void SetTutorialFields(Sprite avatar, StringVariable myText, bool animated = true)
		{
			SetTutorialFields(avatar, myText.Value, animated);
		}

		public void SetTutorialFields(Sprite avatar, string text, bool animated = true)
		{
			tutorialAvatar.sprite = avatar;

			if(animated)
			{
				textRevealer.SetText(text);
				return;
			}

			tutorialText.text = text;
		}

		public void ShowInstruction(string message)
		{
			XMessaging.BroadcastGlobalEvent(ShowInstructionsEvent, message);
		}

		public void HideInstruction()
		{
			XMessaging.BroadcastGlobalEvent(HideInstructionsEvent);
		}

		#endregion
	}
}
