using System;
using System.Collections.Generic;
using CybeVo;
using CybeVo.Social.PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace CryptoKing
{
	/// <summary>
	/// Lays out leaderboard rows top-down inside this content rect; global and friends boards share
	/// the same row array.
	/// </summary>
	public class RankingContentViewController : MonoBehaviour
	{
		#region Inspector Variables

		[Header("Configuration Fields")]
		[SerializeField] float itemSpacing = 0;
		[SerializeField] RankingDisplayConfigurationCollection configurationCollection = null;

		[Header("Required Fields")]
		[SerializeField] RankingContentViewItemController rankingContentItemPrefab = null;
		[SerializeField] Leaderboards globalLeaderboards = null;
		[SerializeField] Leaderboards friendsLeaderboards = null;

		#endregion


		#region Member Variables

		private RectTransform myTransform;
		private Vector2 defaultContentSize = Vector2.zero;
		private RankingContentViewItemController[] items;

		// I want the ranking items to automatically adapt to the size of the content view
		private float itemHeight;

		private bool isGlobalLeaderboardsShown;
		private bool isFriendsLeaderboardsShown;

		#endregion

		#region Public API

		/// <summary>
		/// Stores the viewport size so the content never shrinks below it when there are few rows.
		/// </summary>
		public void InitializeContentView(Vector2 contentSize)
		{
			myTransform.sizeDelta = defaultContentSize = contentSize;
		}

		// I'm using this instead of OnEnable because I'll do it using buttons
		public void ShowGlobalLeaderboards(bool status)
		{
			if(status)
			{
				// Only the first show triggers a load; showing again while already shown does not
				// reload.
				if(!isGlobalLeaderboardsShown)
				{
					globalLeaderboards.LoadGlobalLeaderboards(true);					
				}
			}
			else
			{
				// Hiding only destroys rows; the flag is reset below so the next show reloads.
				DespawnItems();
			}

			isGlobalLeaderboardsShown = status;
		}

		public void ShowFriendsLeaderboards(bool status)
		{
			if(status)
			{
				if(!isFriendsLeaderboardsShown)
				{
					friendsLeaderboards.LoadFriendsLeaderboards(true);
				}
			}
			else
			{
				DespawnItems();
			}

			isFriendsLeaderboardsShown = status;
		}

		#endregion

		#region Unity Callbacks

		private void Awake()
		{
			this.InitializeComponentVar(ref myTransform);
			// Row height comes from the prefab rect, so every row takes the prefab's height.
			this.itemHeight = rankingContentItemPrefab.GetComponent<RectTransform>().rect.height;
		}
		
		private void OnEnable()
		{
			globalLeaderboards.OnLeaderboardsUpdated += OnLeaderboardsUpdated;
			friendsLeaderboards.OnLeaderboardsUpdated += OnLeaderboardsUpdated;
		}

		private void OnDisable()
		{
			globalLeaderboards.OnLeaderboardsUpdated -= OnLeaderboardsUpdated;
			friendsLeaderboards.OnLeaderboardsUpdated -= OnLeaderboardsUpdated;
		}
		
		#endregion


		#region Private API

		// This allow us to unify global and friends leaderboards responses and handle them at once
		private void OnLeaderboardsUpdated(List<PlayerLeaderboardEntry> leaderboardsEntries)
		{
			// An empty list leaves the previous rows and content size untouched.
			int entriesCount = leaderboardsEntries.Count;

			if(entriesCount > 0)
			{
				// The rows of the earlier update go before the new batch replaces them.
				DespawnItems();
				items = new RankingContentViewItemController[entriesCount];

				// Making the RankingView height adapt to the received response, never smaller than the content view size
				float adaptedItemContentViewHeight = itemHeight * entriesCount + itemSpacing * (entriesCount + 1);
				float contentViewHeight = defaultContentSize.y > adaptedItemContentViewHeight ? defaultContentSize.y : adaptedItemContentViewHeight;
				myTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0f, contentViewHeight);

				leaderboardsEntries.LoopAscending((int index, PlayerLeaderboardEntry entry) => 
				{
					var rankingItem = items[index] = SpawnItem(entry);
					// The top inset: row 2 with height 100 and spacing 10 starts at 230.
					float yPos = itemHeight * index + itemSpacing * (index + 1);

					rankingItem.RectTransform.SetParent(myTransform, false);

					// Set position from the top edge.
					rankingItem.RectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, yPos, this.itemHeight);
					// Set size.
					rankingItem.RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, this.itemHeight);
				});	
			}
		}

		// This is a little verbose because we can retrieve several types of accounts, for example Facebook/Google 
		// and I don't actually want to cover all cases (and I don't call this method frequently)
		private RankingContentViewItemController SpawnItem(PlayerLeaderboardEntry entry)
		{
			RankingContentViewItemController rankingItem = Instantiate(rankingContentItemPrefab);

			// Picks the Facebook linked account to supply the avatar id and display name.
			var linkedAccount = entry.Profile.LinkedAccounts.FindItemByLoopAscending(
				(account) => account.Platform.Equals(LoginIdentityProvider.Facebook));
			// PlayFab positions are zero-based, so the first entry shows as rank 1.
			int rank = entry.Position + 1;

			var rankingConfig = configurationCollection[rank];

			// This is only about rendering the UIs
			rankingItem.UpdateItem(rankingConfig, rank, linkedAccount.PlatformUserId, linkedAccount.Username,
				entry.StatValue.ToString("C0"));

			return rankingItem;
		}

		private void DespawnItems()
		{
			if(items != null)
			{
				// Destroy is deferred to the end of the frame, so the rows stay visible this
				// frame.
				items.LoopDescending((int index, RankingContentViewItemController item)=>
				{
					Destroy(item.gameObject);
				});
				// Forgotten once despawned, so a second hide does not reach the destroyed rows.
				items = null;
			}
		}

		#endregion
	}
}
