/*
 * A serializable UnityEvent that carries a leaderboard entry list, so handlers can be assigned in
 * the Inspector.
 */
using PlayFab.ClientModels;
using System.Collections.Generic;
using UnityEngine.Events;


namespace CybeVo.Social.PlayFab
{
	[System.Serializable]
	public class LeaderboardsDataUpdated : UnityEvent<List<PlayerLeaderboardEntry>>
	{

	}
}
