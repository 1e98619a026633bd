/*
 * String keys for stored preferences about social sign-in, each one prefixed "Prefs_".
 */
namespace CryptoKing
{
    public class PreferenceKeys
    {
        #region + Game +

        public const string AutoSignInSocial = "Prefs_AutoSignInSocial";
        public const string PromptInitialSignIn = "Prefs_PromptInitialSign";

        #endregion
    }
}
