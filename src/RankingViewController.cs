/*
 * Switches between the login and leaderboards panels behind a loading overlay. Each public call
 * shows the overlay and hands the matching callback to ExecuteOnTimer with loadingDuration; that
 * callback hides the overlay, hides the other panel and shows the requested one.
 */
using DoozyUI;
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    public class RankingViewController : MonoBehaviour
    {
		#region Inspector Variables

		[Header("Required Fields")]
		[SerializeField] UIElement loginElement = null;
		[SerializeField] UIElement leaderboardsElement = null;
		[SerializeField] UIElement loadingOverlayElement = null;

		[Header("Configuration Fields")]
		[SerializeField] float loadingDuration = 1;

		#endregion
		
		#region Public API

        public void ShowLeaderboards()
        {
            loadingOverlayElement.Show(true);
			this.ExecuteOnTimer(loadingDuration, OnShowLeaderboards);
        }

		public void ShowLogin()
		{
			loadingOverlayElement.Show(true);
			this.ExecuteOnTimer(loadingDuration, OnShowLogin);
		}

		#endregion

		#region Private API

		private void OnShowLeaderboards()
        {
			loadingOverlayElement.Hide(true);
			loginElement.Hide(true);
			leaderboardsElement.Show(true);
        }

        private void OnShowLogin()
        {
			loadingOverlayElement.Hide(true);
			leaderboardsElement.Hide(true);
			loginElement.Show(true);
        }

		#endregion
    }
}
