/*
 * Logs into PlayFab with the current Facebook access token and creates a PlayFab account if none
 * is linked. On success it publishes the returned PlayFab ID through the playfabID variable, then
 * invokes onAuthenticateSuccess. On failure it logs the error and invokes onAuthenticateFailed.
 * IsLoggedIn reads PlayFab's own client login state.
 */
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.Events;


namespace CybeVo.Social.PlayFab
{
	public class LeaderboardsAuthentication : MonoBehaviour
	{
		[Header("Configuration Fields")]
		[SerializeField] private StringVariable playfabID;

		[Header("Events")]
		public UnityEvent onAuthenticateSuccess;
		public UnityEvent onAuthenticateFailed;

		public bool IsLoggedIn
		{
			get { return PlayFabClientAPI.IsClientLoggedIn(); }
		}

		public void AuthenticateWithFacebook()
		{
			var request = new LoginWithFacebookRequest
			{
				// Currently, you need to look up the Facebook access token yourself from the Facebook SDK
				AccessToken = Facebook.Unity.AccessToken.CurrentAccessToken.TokenString,
				CreateAccount = true
			};
			PlayFabClientAPI.LoginWithFacebook(request, OnLoginSuccess, OnLoginFailed);
		}

		private void OnLoginSuccess(LoginResult result)
		{
			this.Log("Authenticate Complete.");
			// Set before onAuthenticateSuccess fires, so that event's handlers can read the new
			// ID.
			playfabID.SetValueWithNotification(result.PlayFabId);
			onAuthenticateSuccess.Invoke();
		}

		private void OnLoginFailed(PlayFabError error)
		{
			this.LogError("Error authenticating with Play Fab. Error Message: " + error.ErrorMessage);
			onAuthenticateFailed.Invoke();
		}
	}
}
