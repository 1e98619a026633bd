/*
 * Displays one achievement row: name, icon, the description matching its completion state, and a
 * fill bar. Initialize stores the id and both descriptions. UpdateItem later swaps the description
 * and sets the fill, and that fill value is also exposed as Progress so the list can sort rows.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using CybeVo;


namespace CryptoKing
{
	public class AchievementsContentViewItemController : MonoBehaviour
	{
		[Header("Configuration Fields")]
		[SerializeField]
		private int maxProgress;

		[Header("Required Fields")]
		[SerializeField]
		private RawImage avatarImage;

		[SerializeField]
		private Image progressFillImage;

		[SerializeField]
		private TextMeshProUGUI displayNameText;

		[SerializeField]
		private TextMeshProUGUI descriptionText;

		private string achievementId = string.Empty;
		private string unAchievedDescription = string.Empty;
		private string achievedDescription = string.Empty;

		private RectTransform myTransform;
		private float progress;

		public RectTransform RectTransform
		{
			get { return myTransform; }
		}

		public string AchievementID
		{
			get { return achievementId; }
		}

		public float Progress
		{
			get { return progress; }
		}


		public void UpdateItem(bool isComplete, double progress)
		{
			// The fill is the remaining fraction, not the achieved one: with maxProgress 100 and
			// progress 25 it is 1 - 0.25 = 0.75.
			float newProgress = (1 - (float)progress / maxProgress);
			progressFillImage.fillAmount = newProgress;
			this.progress = newProgress;
			descriptionText.SetText(isComplete ? achievedDescription : unAchievedDescription);
		}

		public void Initialize(string achievementId, string achievementName, string unAchievedDescription, string achievedDescription, Texture2D texture)
		{
			this.achievementId = achievementId;
			avatarImage.texture = texture;
			displayNameText.SetText(achievementName);
			// Until UpdateItem runs, the row shows the unachieved text.
			descriptionText.SetText(unAchievedDescription);
			this.unAchievedDescription = unAchievedDescription;
			this.achievedDescription = achievedDescription;
		}

		private void Awake()
		{
			this.InitializeComponentVar(ref myTransform);
		}
	}
}
