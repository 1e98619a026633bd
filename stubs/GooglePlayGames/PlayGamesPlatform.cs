// Stand-in for the Google Play Games plug-in (sign-in and achievements service kept in memory, set by the host).
using System;
using System.Collections.Generic;
using System.Linq;
using StandIns;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        // The service: achievements the console defines (in order), the progress of the device's one account.
        internal static List<AchievementDescription> definitions;
        internal static Dictionary<string, double> progress;
        internal static bool signInFails;
        internal static bool signedIn;
        internal static int showUICount;
        private static PlayGamesPlatform instance;

        private readonly LocalUser user = new LocalUser();

        static PlayGamesPlatform()
        {
            Clear();
            Host.RegisterReset(Clear);
        }

        private static void Clear()
        {
            definitions = new List<AchievementDescription>();
            progress = new Dictionary<string, double>();
            signInFails = signedIn = false;
            showUICount = 0;
            instance = null;
        }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        // Answers on a later frame; the player is signed in from then on.
        public void Authenticate(ILocalUser user, Action<bool> callback)
        {
            Host.Later(() =>
            {
                if (!signInFails)
                    signedIn = true;
                if (callback != null)
                    callback(signedIn);
            });
        }

        public void SignOut()
        {
            signedIn = false;
        }

        public void ReportProgress(string achievementID, double progressDone, Action<bool> callback)
        {
            bool stored = signedIn && definitions.Any(d => d.id == achievementID);
            if (stored)
                progress[achievementID] = progressDone;
            Later(callback, stored);
        }

        // One entry per defined achievement, with the player's stored percent (0 when none); empty when signed out.
        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            IAchievement[] result = new IAchievement[0];
            if (signedIn)
            {
                result = definitions.Select(d => (IAchievement)new Achievement(d.id, progress.TryGetValue(d.id, out double p) ? p : 0)).ToArray();
            }
            Later(callback, result);
        }

        // The defined achievements; empty when signed out, as the service answers nothing then.
        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            Later(callback, signedIn ? definitions.ToArray<IAchievementDescription>() : new IAchievementDescription[0]);
        }

        /// <summary>
        /// Only counts the call and draws nothing, unlike the plug-in, which opens the Play Games
        /// achievements screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            showUICount++;
        }

        private static void Later<T>(Action<T> callback, T value)
        {
            if (callback != null)
                Host.Later(() => callback(value));
        }

        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated
            {
                get { return signedIn; }
            }
        }

        private sealed class Achievement : IAchievement
        {
            public Achievement(string id, double percent)
            {
                this.id = id;
                percentCompleted = percent;
            }

            public string id { get; }
            public double percentCompleted { get; }
            public bool completed
            {
                get { return percentCompleted >= 100; }
            }
        }

        internal sealed class AchievementDescription : IAchievementDescription
        {
            public string id { get; set; }
            public string title { get; set; }
            public Texture2D image { get; set; }
            public string achievedDescription { get; set; }
            public string unachievedDescription { get; set; }
            public bool hidden { get; set; }
        }
    }
}
