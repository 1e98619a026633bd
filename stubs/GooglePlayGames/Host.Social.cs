// Stand-in host part for Google Play Games: the achievements the console defines, sign-in outcome, the progress stored.
using GooglePlayGames;
using UnityEngine;

namespace StandIns
{
    public static partial class Host
    {
        // Defines (or redefines) an achievement as the Play Games console would.
        public static void DefinePlayGamesAchievement(string id, string title, string achievedDescription, string unachievedDescription, bool hidden = false, Texture2D image = null)
        {
            PlayGamesPlatform.definitions.RemoveAll(d => d.id == id);
            PlayGamesPlatform.definitions.Add(new PlayGamesPlatform.AchievementDescription
            {
                id = id, title = title, achievedDescription = achievedDescription,
                unachievedDescription = unachievedDescription, hidden = hidden, image = image
            });
        }

        public static void SetPlayGamesSignInFails(bool fails)
        {
            PlayGamesPlatform.signInFails = fails;
        }

        public static bool PlayGamesSignedIn
        {
            get { return PlayGamesPlatform.signedIn; }
        }

        // The percent stored for an achievement; null when never reported.
        public static double? PlayGamesProgress(string achievementId)
        {
            double percent;
            return PlayGamesPlatform.progress.TryGetValue(achievementId, out percent) ? percent : (double?)null;
        }

        public static int ShowAchievementsUICount
        {
            get { return PlayGamesPlatform.showUICount; }
        }
    }
}
