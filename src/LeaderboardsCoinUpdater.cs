/*
 * Sends the player's currency value to the leaderboards and keeps at most one coin update waiting
 * at a time. A change that arrives while an update is running only sets a queued flag. When the
 * update finishes, one more send carries the newest value. Authentication always starts a fresh
 * send.
 */
using UnityEngine;
using CybeVo;
using CybeVo.Social.PlayFab;

namespace CryptoKing
{
    public class LeaderboardsCoinUpdater : MonoBehaviour
    {
        [SerializeField]
        private FloatVariable currency;
        [SerializeField]
        private Leaderboards leaderboards;

        /// <summary>
        /// True from an UpdateCoins call until OnCoinsUpdated reports back.
        /// </summary>
        private bool isLeaderboardsUpdating;
        /// <summary>
        /// Any number of changes made during one update fold into this single flag.
        /// </summary>
        private bool leaderboardsUpdateQueued;

        private void OnEnable()
        {
            currency.OnValueChanged += OnCurrencyValueChanged;

            leaderboards.OnCoinsUpdated += OnLeaderboardsUpdate;
            leaderboards.OnLeaderboardsAuthenticated += OnLeaderboardsAuthenticated;
        }

        private void OnDisable()
        {
            currency.OnValueChanged -= OnCurrencyValueChanged;

            leaderboards.OnCoinsUpdated -= OnLeaderboardsUpdate;
            leaderboards.OnLeaderboardsAuthenticated -= OnLeaderboardsAuthenticated;
        }

        private void OnCurrencyValueChanged(float value)
        {
            if (!isLeaderboardsUpdating)
            {
                isLeaderboardsUpdating = true;
                leaderboards.UpdateCoins(value);
            }
            else
            {
                leaderboardsUpdateQueued = true;
            }
        }

        private void OnLeaderboardsUpdate(bool success)
        {
            // Cleared whether or not the update succeeded; a failed update is sent again only if a
            // change was queued.
            isLeaderboardsUpdating = false;

            if (leaderboardsUpdateQueued)
            {
                leaderboardsUpdateQueued = false;
                // Reads the current value, not the one that set the flag: changes to 10, 20 and 30
                // during one update produce a single send of 30.
                OnCurrencyValueChanged(currency.Value);
            }
        }

        private void OnLeaderboardsAuthenticated()
        {
            if (leaderboardsUpdateQueued)
                leaderboardsUpdateQueued = false;

            // Sends even if an update is already running, and drops any queued send, because this
            // one already carries the current value.
            isLeaderboardsUpdating = true;
            leaderboards.UpdateCoins(currency.Value);
        }
    }
}
