/*
 * Fills one leaderboard row. UpdateItem writes the rank, name and coin texts, tints the rank text
 * and its container with the configuration's position colour, and passes the user ID to the avatar
 * loader. Awake caches the row's own RectTransform, which the RectTransform property exposes so a
 * parent list can parent and place the row.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace CryptoKing
{
    public class RankingContentViewItemController : MonoBehaviour
    {
		#region Inspector Variables

		[Header("Required Fields")]
		[SerializeField] RankingAvatarLoader avatarLoader = null;
		[SerializeField] Image positionContainerImage = null;
        [SerializeField] Image itemContainerImage = null;
        [SerializeField] TextMeshProUGUI displayNameText = null;
        [SerializeField] TextMeshProUGUI coinsText = null;
        [SerializeField] TextMeshProUGUI positionText = null;
        
        #endregion

        #region Member Variables

        private RectTransform myTransform;
		public RectTransform RectTransform
		{
			get
			{
				return myTransform;
			}
		}

		#endregion

		#region Public API

		public void UpdateItem(RankingDisplayConfiguration config, int position, string userID, string username, string coins)
		{
			positionText.SetText(position.ToString());
			
			// One colour from the configuration tints both the number and its container.
			Color color = config.PositionColor;
			positionText.color = color;
			
			positionContainerImage.color = color;

			avatarLoader.LoadAvatar(userID);

			displayNameText.SetText(username);
			coinsText.SetText(coins);
		}

		#endregion
        
        #region Unity Callbacks
        
        private void Awake()
        {
        	this.InitializeComponentVar(ref myTransform);
        }

        #endregion
    }
}
