// Stand-in for Unity's UnityEngine.Social (forwards to the active social platform).
using System;
using StandIns;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform active;

        static Social()
        {
            Host.RegisterReset(() => active = null);
        }

        // Until a platform is activated, one that signs no one in and loads nothing.
        public static ISocialPlatform Active
        {
            get { return active ?? (active = new NoPlatform()); }
            set { active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            Active.LoadAchievements(callback);
        }

        public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            Active.LoadAchievementDescriptions(callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        /// <summary>
        /// This fallback always answers false and returns empty arrays, unlike Unity's default
        /// Local platform, which marks its user signed in.
        /// </summary>
        private sealed class NoPlatform : ISocialPlatform, ILocalUser
        {
            public bool authenticated
            {
                get { return false; }
            }

            public ILocalUser localUser
            {
                get { return this; }
            }

            public void Authenticate(ILocalUser user, Action<bool> callback)
            {
                if (callback != null)
                    callback(false);
            }

            public void LoadAchievements(Action<IAchievement[]> callback)
            {
                if (callback != null)
                    callback(new IAchievement[0]);
            }

            public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
            {
                if (callback != null)
                    callback(new IAchievementDescription[0]);
            }

            // No platform, so there is no UI to show.
            public void ShowAchievementsUI()
            {
            }
        }
    }
}
