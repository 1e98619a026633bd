/*
 * Keeps achievement state in step between the local AchievementsData asset and the platform behind
 * Unity's Social API, with progress sent through the Play Games platform. Progress reports update
 * the matching item, send it to Play Games, and mark the cached achievement list as stale.
 * LoadAchievementsDescription first re-sends any unconfirmed item progress, then serves
 * descriptions from cache or fetches them; its callback chains into LoadAchievements(true), which
 * reuses the cached achievements unless a report has made them stale. Both loads do nothing while
 * their event has no subscribers. Callers check CanReportAchievements before reporting;
 * ReportProgress does not check it itself.
 */
using System;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using CybeVo;

namespace CryptoKing
{
    [CreateAssetMenu(menuName = "Crypto King/Social/Play Games/Achievements")]
    public class Achievements : ScriptableObject
    {
        [Header("Required Fields")]
        [SerializeField]
        private AchievementsData data = null;

        [SerializeField]
        private BoolVariable tutorialOngoing = null;

        public event Action<IAchievement[]> OnAchievementsUpdated;
        public event Action<IAchievementDescription[]> OnAchievementsDescriptionUpdated;

        private IAchievement[] achievements;
        private IAchievementDescription[] achievementsDescription;
        /// <summary>
        /// Set by every accepted progress report and cleared when a fresh list arrives, so a later
        /// cache-preferring load fetches again instead of serving progress that is out of date.
        /// </summary>
        private bool achievementsUnsync = false;

        public bool CanReportAchievements
        {
            get
            {
                return !tutorialOngoing.Value;
            }
        }

        /// <summary>
        /// The cache is used only when the caller asks for it, nothing was reported since the last
        /// fetch, and the cached array is non-empty; otherwise the platform is queried and
        /// OnAchievementsLoaded raises the event.
        /// </summary>
        public void LoadAchievements(bool loadFromCacheIfAvailable = false)
        {
            if (OnAchievementsUpdated != null)
            {
                if (!achievementsUnsync && loadFromCacheIfAvailable && achievements != null && achievements.Length > 0)
                {
                    OnAchievementsUpdated(achievements);
                }
                else
                {
                    Social.LoadAchievements(OnAchievementsLoaded);
                }
            }
        }

        public void ShowAchievementsUI()
        {
            Social.ShowAchievementsUI();
        }

        public void LoadAchievementsDescription()
        {
            // Items whose last Play Games report did not succeed, or was never sent, are sent
            // again here; each item's OnProgressUpdated callback sets isSynced from the platform's
            // answer.
            LoadUnsyncedProgress();

            if (OnAchievementsDescriptionUpdated != null)
            {
                // Descriptions have no stale flag, so once a non-empty array is cached it is
                // reused until OnValidate clears it.
                if (achievementsDescription != null && achievementsDescription.Length > 0)
                {
                    OnAchievementsDescriptionLoaded(achievementsDescription);
                }
                else
                {
                    Social.LoadAchievementDescriptions(OnAchievementsDescriptionLoaded);
                }
            }
        }

        public void LoadUnsyncedProgress()
        {
            for (int index = 0; index < data.Count; index++)
            {
                AchievementsItem achievementItem = data[index];

                if (achievementItem != null && !achievementItem.isSynced)
                {
                    PlayGamesPlatform.Instance.ReportProgress(achievementItem.id, achievementItem.progress, achievementItem.OnProgressUpdated);
                }
            }
        }

        public void ReportProgress(string id, double progress)
        {
            // Items that are not found or are already complete are ignored. SetProgress clamps the
            // value, so 150 is stored and sent as 100.
            AchievementsItem achievementItem = data[id];

            if (achievementItem != null && !achievementItem.IsComplete)
            {
                achievementItem.SetProgress(progress);
                PlayGamesPlatform.Instance.ReportProgress(achievementItem.id, achievementItem.progress, achievementItem.OnProgressUpdated);
                achievementsUnsync = true;
            }
        }

        public void ReportProgress(string id)
        {
            // Passing 100 reports the achievement as fully complete.
            ReportProgress(id, 100);
        }

        /// <summary>
        /// Runs when the asset is loaded or edited in the editor. It drops the cached descriptions
        /// and the stale flag so old cached results are not reused.
        /// </summary>
        private void OnValidate()
        {
            achievementsDescription = null;
            achievementsUnsync = false;
        }

        private void OnAchievementsLoaded(IAchievement[] achievements)
        {
            this.achievements = achievements;
            achievementsUnsync = false;

            if (OnAchievementsUpdated != null)
            {
                OnAchievementsUpdated(this.achievements);
            }
        }

        private void OnAchievementsDescriptionLoaded(IAchievementDescription[] achievementsDescription)
        {
            this.achievementsDescription = achievementsDescription;

            if (OnAchievementsDescriptionUpdated != null)
            {
                OnAchievementsDescriptionUpdated(this.achievementsDescription);
            }

            // Descriptions always load before achievements in this chain, and the achievement step
            // prefers the cache.
            LoadAchievements(true);
        }
    }
}
