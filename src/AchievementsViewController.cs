/*
 * Shows a loading overlay when ShowAchievements is called, then reacts to the next update from the
 * shared Achievements asset. One second after that update it shows either the achievements panel
 * or an error panel, depending on whether any achievements came back, and hides the overlay. It
 * listens to the asset's events only while enabled.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

using DoozyUI;

namespace CryptoKing
{
    public class AchievementsViewController : MonoBehaviour
    {
        [Header ("Required Fields")]
        [SerializeField]
        private UIElement achievementsElement;

        [SerializeField]
        private UIElement loadingOverlayElement;

        [SerializeField]
        private UIElement errorElement;

        [SerializeField]
        private Achievements achievements;


        /// <summary>
        /// Set by ShowAchievements and cleared after one update is handled, so updates that arrive
        /// without a request are ignored.
        /// </summary>
        private bool isLoadingAchievements = false;



        public void ShowAchievements ()
        {
            this.loadingOverlayElement.Show (true);
            this.isLoadingAchievements = true;
        }



        private void OnEnable ()
        {
            this.achievements.OnAchievementsUpdated += this.OnAchievementsUpdated;
            this.achievements.OnAchievementsDescriptionUpdated += this.OnAchievementsDescriptionUpdated;
        }

        private void OnDisable ()
        {
            this.achievements.OnAchievementsUpdated -= this.OnAchievementsUpdated;
            this.achievements.OnAchievementsDescriptionUpdated -= this.OnAchievementsDescriptionUpdated;
        }

        private void OnAchievementsUpdated (IAchievement [] achievements)
        {
            if (!this.isLoadingAchievements)
                return;

            // The flag is cleared right below, before this one-second timer fires, so a second
            // update during the delay is ignored too.
            this.ExecuteOnTimer (1f, () =>
            {
                // The parameter shadows the field here; an empty array counts as failure and shows
                // the error panel.
                if (achievements.Length > 0)
                    this.achievementsElement.Show (true);
                else
                    this.errorElement.Show (true);


                this.loadingOverlayElement.Hide (true);
            });

            this.isLoadingAchievements = false;
        }

        private void OnAchievementsDescriptionUpdated (IAchievementDescription [] description)
        {
            // NO CODE
        }
    }
}
