/*
 * Links an achievement ID to objects to show and objects to hide. Activate(true) hides the
 * disabled list and then shows the enabled list. Activate(false) changes nothing, so nothing here
 * ever undoes a shown state.
 */
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    [System.Serializable]
    public class RigAchievementsDisplaySet
    {
        #region Configuration Fields

        [Header("Configuration Fields")]
        [SerializeField]
        private string achievementID = string.Empty;

        #endregion

        [SerializeField]
        private GameObject[] enabledGOList;
        [SerializeField]
        private GameObject[] disabledGOList;

        public string AchievementID
        {
            get { return achievementID; }
        }

        public void Activate(bool status = true)
        {
            if (status)
            {
                if (disabledGOList != null && disabledGOList.Length > 0)
                    disabledGOList.ForEach(item => item.SetActive(!status));

                if (enabledGOList != null && enabledGOList.Length > 0)
                    enabledGOList.ForEach(item => item.SetActive(status));
            }
        }
    }
}
