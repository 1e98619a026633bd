/*
 * Activates Play Games as Unity's social platform on Awake, then after showSignInDelay either
 * signs in automatically or raises onShowSignIn for a manual prompt. Automatic sign-in happens
 * only when the stored preference equals 1. A successful authentication stores 1 and SignOut
 * stores 0, so the choice carries over to the next start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace CryptoKing
{
    public class AchievementsAuthentication : MonoBehaviour
    {
        [SerializeField]
        private float showSignInDelay = 0.0f;

        public UnityEvent onShowSignIn = null;
        public UnityEvent onAuthenticationSuccess = null;
        public UnityEvent onAuthenticationFailed = null;

        private void Awake()
        {
            GooglePlayGames.PlayGamesPlatform.Activate();
        }

        public void SignIn()
        {
            if (!Social.localUser.authenticated)
            {
                // The result arrives later through OnSocialAuthenticate; a user who is already
                // authenticated gets onAuthenticationSuccess at once without calling the platform.
                Social.Active.Authenticate(Social.localUser, OnSocialAuthenticate);
            }
            else
            {
                onAuthenticationSuccess.Invoke();
            }
        }

        public void SignOut()
        {
            GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
            PlayerPrefs.SetInt(PreferenceKeys.AutoSignInSocial, 0);
        }

        private IEnumerator Start()
        {
            yield return new WaitForSeconds(showSignInDelay);

            // A missing key counts the same as 0, so the first run shows the sign-in prompt.
            bool shouldAutoSignIn = PlayerPrefs.HasKey(PreferenceKeys.AutoSignInSocial) && PlayerPrefs.GetInt(PreferenceKeys.AutoSignInSocial) == 1;

            if (shouldAutoSignIn)
            {
                SignIn();
            }
            else
            {
                onShowSignIn.Invoke();
            }
        }

        private void OnSocialAuthenticate(bool success)
        {
            if (success)
            {
                PlayerPrefs.SetInt(PreferenceKeys.AutoSignInSocial, 1);
                onAuthenticationSuccess.Invoke();
            }
            else
            {
                onAuthenticationFailed.Invoke();
            }
        }
    }
}
