/*
 * Shows rig visuals for the current level and for completed achievements. Start turns on every
 * display set up to the current level and applies each achievement's state. Each later level
 * change turns on only the set for the new level and raises onItemDisplayShown once for each of
 * its enabled objects' positions. Each achievement's update event calls its set's Activate
 * directly, and the handlers follow enable and disable.
 */
using UnityEngine;
using UnityEngine.Events;
using CybeVo;

namespace CryptoKing
{
    public class RigDisplayController : MonoBehaviour
    {
        #region Configuration Fields

        [Header("Configuration Fields")]
        [SerializeField]
        private RigDisplaySet[] displaySets;
        [SerializeField]
        private RigAchievementsDisplaySet[] achievementSets;

        #endregion

        #region Required Fields

        [Header("Required Fields")]
        [SerializeField]
        private IntVariable level;
        [SerializeField]
        private AchievementsData data;

        #endregion

        public UnityEventWithVector3Params onItemDisplayShown;

        private void OnEnable()
        {
            level.OnValueChanged += OnRigLevelChanged;

            // Achievement handlers follow enable and disable, as the level handler does.
            for (int i = 0; i < achievementSets.Length; i++)
            {
                var set = achievementSets[i];
                data[set.AchievementID].OnItemUpdated += set.Activate;
            }
        }

        private void OnDisable()
        {
            level.OnValueChanged -= OnRigLevelChanged;

            for (int i = 0; i < achievementSets.Length; i++)
            {
                var set = achievementSets[i];
                var achievementData = data[set.AchievementID];
                // The same method group on the same instance compares equal, so this removes the
                // handler added in OnEnable.
                achievementData.OnItemUpdated -= set.Activate;
            }
        }

        private void Start()
        {
            for (int i = 0; i < displaySets.Length; i++)
            {
                var set = displaySets[i];
                // Assumes displaySets is sorted by ascending Level: with levels 1, 2, 5 and a
                // current level of 3, sets 1 and 2 turn on and the loop stops at 5, so any set
                // listed after a higher level is skipped.
                if (set.Level <= level.Value)
                    set.Activate();
                else
                    break;
            }

            for (int i = 0; i < achievementSets.Length; i++)
            {
                var set = achievementSets[i];
                var achievementData = data[set.AchievementID];
                // An incomplete achievement passes false, which changes nothing, so the scene's
                // starting state stays.
                set.Activate(achievementData.IsComplete);
            }
        }

        private void OnRigLevelChanged(int level)
        {
            // Only the set whose Level equals the new level is turned on: a jump from level 2 to
            // level 4 turns on set 4 alone.
            var set = displaySets.FindItemByLoopAscending(currentSet => currentSet.Level == level);
            // World positions of the enabled objects, used only for the event below.
            var displayPositions = set.GetSetPositions();
            set.Activate();

            if (displayPositions != null)
                displayPositions.ForEach(position => onItemDisplayShown.Invoke(position));
        }
    }
}
