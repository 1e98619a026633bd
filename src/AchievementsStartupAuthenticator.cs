/*
 * Asks for sign-in on the first launch, or on every launch when authenticateAlways is set. It
 * waits promptDelay, raises onPromptStarted, waits promptDelay again, then calls SignIn, so the
 * total delay is twice promptDelay. The preference key is written only after SignIn is called.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace CryptoKing
{
    /// <summary>
    /// RequireComponent only makes sure the component exists; the authentication field must still
    /// be assigned.
    /// </summary>
    [RequireComponent(typeof(AchievementsAuthentication))]
    public class AchievementsStartupAuthenticator : MonoBehaviour
    {
        [Header("Configuration Fields")]
        [SerializeField]
        private bool authenticateAlways = false;

        [SerializeField]
        private float promptDelay = 0;

        [Header("Required Fields")]
        [SerializeField]
        private AchievementsAuthentication authentication = null;

        public UnityEvent onPromptStarted = null;

        private IEnumerator Start()
        {
            if (!PlayerPrefs.HasKey(PreferenceKeys.PromptInitialSignIn) || authenticateAlways)
            {
                yield return new WaitForSeconds(promptDelay);

                onPromptStarted.Invoke();

                yield return new WaitForSeconds(promptDelay);

                authentication.SignIn();

                PlayerPrefs.SetInt(PreferenceKeys.PromptInitialSignIn, 1);
            }
        }
    }
}
