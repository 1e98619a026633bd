/*
 * A ScriptableObject asset that keeps a single PlayFab leaderboard list, global or friends, writes
 * the player's coin statistic, and reports results through its events. Each Load method either
 * replays the cached list to OnLeaderboardsUpdated or asks PlayFab for fresh rows. A success
 * handler stores the rows, records which kind they are, and clears unsynced. If the local player's
 * ID is missing from the rows, it requests the player's own entry and writes it into the last row.
 * A successful UpdateCoins sets the shared leaderboardsUnsync flag, which OnLeaderboardsUnsync
 * copies into unsynced, so the next load goes online.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;


namespace CybeVo.Social.PlayFab
{
	[CreateAssetMenu(menuName = "Crypto King/Social/Playfab/Leaderboards")]
	public class Leaderboards : ScriptableObject
	{
		#region EVENTS

		/// <summary>
		/// Receives the stored leaderboardsList object itself, which later requests replace or edit
		/// in place.
		/// </summary>
		public event Action<List<PlayerLeaderboardEntry>> OnLeaderboardsUpdated;
		/// <summary>
		/// Passes true after PlayFab accepts a coin update and false after it fails.
		/// </summary>
		public event Action<bool> OnCoinsUpdated;
		/// <summary>
		/// Raised only when IsAuthenticated changes from false to true.
		/// </summary>
		public event Action OnLeaderboardsAuthenticated;

		#endregion

		[Header("Configuration Fields")]
		public StringReference playfabID;
		/// <summary>
		/// Statistic name used both to write coins and by all four leaderboard queries.
		/// </summary>
		public StringReference key;
		/// <summary>
		/// Sent as MaxResultsCount for global and friends queries; the around-player queries ask
		/// for 1.
		/// </summary>
		public int maxLeaderboardItemCount;

		[Header("Datas")]
		[ReadOnly]
		public List<PlayerLeaderboardEntry> leaderboardsList;

		[Header("Required Fields")]
		[SerializeField] private BoolVariable leaderboardsUnsync;

		/// <summary>
		/// Copy of leaderboardsUnsync; while true, both Load methods skip the cache and go online.
		/// </summary>
		private bool unsynced;
		private bool isAuthenticated;
		// Global and friends results share leaderboardsList; this tells which one it holds.
		private bool isFriendsList;

		public bool IsAuthenticated
		{
			get => isAuthenticated;
			set
			{
				// Assigning the current value again does nothing, so the event fires once per
				// change to true; changing to false raises nothing.
				if (isAuthenticated != value)
				{
					isAuthenticated = value;
					if (isAuthenticated && OnLeaderboardsAuthenticated != null)
						OnLeaderboardsAuthenticated.Invoke();
				}
			}
		}

		public void UpdateCoins(FloatVariable variable)
		{
			UpdateCoins(variable.Value);
		}

		public void UpdateCoins(float coins)
		{
			// Before authentication the update is dropped without any event; otherwise the cast
			// truncates, so 12.9 coins are sent as 12.
			if (!isAuthenticated)
				return;

			UpdatePlayerStatisticsRequest request = new UpdatePlayerStatisticsRequest
			{
				Statistics = new List<StatisticUpdate>() { new StatisticUpdate() { StatisticName = key.Value, Value = (int)coins } }
			};
			PlayFabClientAPI.UpdatePlayerStatistics(request, OnUpdatePlayerStatisticsResult, OnUpdatePlayerStatisticsFailure);
		}

		public void LoadGlobalLeaderboards(bool loadFromCacheIfAvailable = true)
		{
			// With no subscribers nothing happens, not even a request. The cache is replayed only
			// if it is synced, holds global rows and is non-empty, and the caller allows it. For
			// example, after a friends load this call still fetches, because isFriendsList is
			// true.
			if (OnLeaderboardsUpdated != null)
			{
				// Offline leaderboard
				if (!unsynced && !isFriendsList && loadFromCacheIfAvailable && leaderboardsList != null && leaderboardsList.Count > 0)
					OnLeaderboardsUpdated.Invoke(leaderboardsList);
				// Load Online Leaderboard
				else
					RequestUpdatedGlobalLeaderboards();
			}
		}

		public void LoadFriendsLeaderboards(bool loadFromCacheIfAvailable = true)
		{
			// Mirrors the global check, but the cache must hold friends rows.
			if (OnLeaderboardsUpdated != null)
			{
				// Offline leaderboard
				if (!unsynced && isFriendsList && loadFromCacheIfAvailable && leaderboardsList != null && leaderboardsList.Count > 0)
					OnLeaderboardsUpdated.Invoke(leaderboardsList);
				// Load Online Leaderboard
				else
					RequestUpdatedFriendsLeaderboards();
			}
		}


		/// <summary>
		/// Whenever the editor validates the asset, the cache, authentication and sync flags are
		/// reset.
		/// </summary>
		private void OnValidate()
		{
			leaderboardsList = null;
			isAuthenticated = unsynced = false;
			leaderboardsUnsync.SetValue(false);
		}

		/// <summary>
		/// Keeps unsynced following the shared flag while the asset is enabled; OnDisable removes
		/// the same handler.
		/// </summary>
		private void OnEnable()
		{
			leaderboardsUnsync.OnValueChanged += OnLeaderboardsUnsync;
		}

		private void OnDisable()
		{
			leaderboardsUnsync.OnValueChanged -= OnLeaderboardsUnsync;
		}

		private void RequestUpdatedGlobalLeaderboards()
		{
			GetLeaderboardRequest request = new GetLeaderboardRequest()
			{
				StatisticName = key.Value,
				MaxResultsCount = maxLeaderboardItemCount,
				ProfileConstraints = new PlayerProfileViewConstraints() { ShowLinkedAccounts = true }
			};
			PlayFabClientAPI.GetLeaderboard(request, OnGlobalLeaderboardsRequestSuccess, OnLeaderboardsRequestFailure);
		}

		private void RequestUpdatedFriendsLeaderboards()
		{
			GetFriendLeaderboardRequest request = new GetFriendLeaderboardRequest()
			{
				StatisticName = key.Value,
				MaxResultsCount = maxLeaderboardItemCount,
				ProfileConstraints = new PlayerProfileViewConstraints() { ShowLinkedAccounts = true }
			};
			PlayFabClientAPI.GetFriendLeaderboard(request, OnFriendsLeaderboardsRequestSuccess, OnLeaderboardsRequestFailure);
		}

		private void RequestOwnGlobalLeaderboardStats()
		{
			// Asks only for the rows nearest the player; the success handler then searches them
			// for the local ID.
			var request = new GetLeaderboardAroundPlayerRequest()
			{
				MaxResultsCount = 1,
				StatisticName = key.Value,
				ProfileConstraints = new PlayerProfileViewConstraints() { ShowLinkedAccounts = true }
			};
			PlayFabClientAPI.GetLeaderboardAroundPlayer(request, OnGlobalLeaderboardsAroundPlayerRequestSuccess, OnLeaderboardsRequestFailure);
		}

		private void RequestOwnFriendsLeaderboardStats()
		{
			var request = new GetFriendLeaderboardAroundPlayerRequest()
			{
				MaxResultsCount = 1,
				StatisticName = key.Value,
				ProfileConstraints = new PlayerProfileViewConstraints() { ShowLinkedAccounts = true }
			};
			PlayFabClientAPI.GetFriendLeaderboardAroundPlayer(request, OnFriendsLeaderboardsAroundPlayerRequestSuccess, OnLeaderboardsRequestFailure);
		}

		private void OnLeaderboardsUnsync(bool status)
		{
			unsynced = status;
		}

		#region Callbacks

		private void OnUpdatePlayerStatisticsResult(UpdatePlayerStatisticsResult result)
		{
			// Marks the cached rows as out of date, because the score just changed on the server.
			leaderboardsUnsync.SetValueWithNotification(true);
			if (OnCoinsUpdated != null)
				OnCoinsUpdated.Invoke(true);
		}

		private void OnUpdatePlayerStatisticsFailure(PlayFabError error)
		{
			this.LogError("Score update fail. Error Message: " + error.ErrorMessage);
			if (OnCoinsUpdated != null)
				OnCoinsUpdated.Invoke(false);
		}

		private void OnGlobalLeaderboardsRequestSuccess(GetLeaderboardResult result)
		{
			// The rows are stored even with no subscribers, but then the own-entry check and the
			// event are skipped.
			leaderboardsList = result.Leaderboard;
			isFriendsList = false;
			unsynced = false;

			if (OnLeaderboardsUpdated != null)
			{
				// Uses the ID set at login; if the player is not among the top rows, publishing
				// waits for the around-player request.
				var checkItem = leaderboardsList.FindItemByLoopAscending(entry => entry.PlayFabId.Equals(playfabID.Value));
				if (checkItem != null)
					OnLeaderboardsUpdated.Invoke(leaderboardsList);
				else
					RequestOwnGlobalLeaderboardStats();
			}
		}

		private void OnFriendsLeaderboardsRequestSuccess(GetLeaderboardResult result)
		{
			leaderboardsList = result.Leaderboard;
			isFriendsList = true;
			unsynced = false;

			if (OnLeaderboardsUpdated != null)
			{
				var checkItem = leaderboardsList.FindItemByLoopAscending(entry => entry.PlayFabId.Equals(playfabID.Value));
				if (checkItem != null)
					OnLeaderboardsUpdated.Invoke(leaderboardsList);
				else
					RequestOwnFriendsLeaderboardStats();
			}
		}

		private void OnGlobalLeaderboardsAroundPlayerRequestSuccess(GetLeaderboardAroundPlayerResult result)
		{
			// If the player is missing here as well, no event is raised for this load.
			var localUser = result.Leaderboard.FindItemByLoopAscending(entry => entry.PlayFabId.Equals(playfabID.Value));
			if (localUser != null)
			{
				// The own entry replaces the last fetched row, so the list keeps its length and
				// the player shows at the bottom; an empty list gets it as its only row.
				if (leaderboardsList.Count > 0)
					leaderboardsList[leaderboardsList.Count - 1] = localUser;
				else
					leaderboardsList.Add(localUser);
				OnLeaderboardsUpdated.Invoke(leaderboardsList);
			}
		}

		private void OnFriendsLeaderboardsAroundPlayerRequestSuccess(GetFriendLeaderboardAroundPlayerResult result)
		{
			var localUser = result.Leaderboard.FindItemByLoopAscending(entry => entry.PlayFabId.Equals(playfabID.Value));
			if (localUser != null)
			{
				// Same replacement of the last row as the global case, or the only row of an empty
				// list.
				if (leaderboardsList.Count > 0)
					leaderboardsList[leaderboardsList.Count - 1] = localUser;
				else
					leaderboardsList.Add(localUser);
				OnLeaderboardsUpdated.Invoke(leaderboardsList);
			}
		}

		/// <summary>
		/// Failures of any of the four reads are only logged, so listeners receive no
		/// OnLeaderboardsUpdated for that load.
		/// </summary>
		private void OnLeaderboardsRequestFailure(PlayFabError error)
		{
			this.LogError("Leaderboards request fail. Error Message: " + error.ErrorMessage);
		}

		#endregion
	}
}
