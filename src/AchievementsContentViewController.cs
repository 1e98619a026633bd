/*
 * Builds and lays out a vertical list of achievement rows inside a RectTransform. A description
 * load destroys the old rows and spawns one prefab instance per visible description into the items
 * array. A later progress load matches rows by id, refreshes them from the achievements data,
 * reorders them and stacks them top-down under this transform. Rows are only parented and
 * positioned during the progress pass, so descriptions must arrive before achievement progress for
 * a row to appear. Both handlers are attached on enable and detached on disable.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

using CybeVo;


namespace CryptoKing
{
	public class AchievementsContentViewController : MonoBehaviour
	{
		[Header("Configuration Fields")]
		[SerializeField]
		private float itemSpacing;

		[Header("Required Fields")]
		[SerializeField]
		private AchievementsContentViewItemController achievementsContentItemPrefab;

		[SerializeField]
		private Achievements achievements;

		[SerializeField]
		private AchievementsData data;


		/// <summary>
		/// Cached in Awake; the progress pass resizes it to fit the rows.
		/// </summary>
		private RectTransform myTransform;
		private AchievementsContentViewItemController[] items;
		/// <summary>
		/// Read once from the prefab, so every row is laid out with the same height.
		/// </summary>
		private float itemHeight;
		/// <summary>
		/// Minimum content size set by InitializeContentView; the list never shrinks below its
		/// height.
		/// </summary>
		private Vector2 defaultContentSize = Vector2.zero;


		/// <summary>
		/// Call before rows are laid out; the y value becomes the floor for the computed content
		/// height.
		/// </summary>
		public void InitializeContentView(Vector2 contentSize)
		{
			myTransform.sizeDelta = defaultContentSize = contentSize;
		}

		private void Awake()
		{
			this.InitializeComponentVar(ref myTransform);
			itemHeight = achievementsContentItemPrefab.GetComponent<RectTransform>().rect.height;
		}

		private void OnEnable()
		{
			achievements.OnAchievementsUpdated += OnAchievementsUpdated;
			achievements.OnAchievementsDescriptionUpdated += OnAchievementsDescriptionUpdated;
		}

		private void OnDisable()
		{
			achievements.OnAchievementsUpdated -= OnAchievementsUpdated;
			achievements.OnAchievementsDescriptionUpdated -= OnAchievementsDescriptionUpdated;
		}



		/// <summary>
		/// Does nothing when there are no rows or the progress array is empty. Each achievement
		/// finds its row by id and ids with no row are skipped. The stored progress comes from the
		/// data asset, while completion comes from the achievement itself.
		/// </summary>
		private void OnAchievementsUpdated(IAchievement[] achievements)
		{
			int length = items.Length;
			if (length > 0 && achievements != null && achievements.Length > 0)
			{
				achievements.ForEach((IAchievement achievement) =>
				{
					AchievementsContentViewItemController item = items.FindItemByLoopAscending((row) => row.AchievementID.Equals(achievement.id));
					if (item != null)
					{
						AchievementsItem data = this.data[item.AchievementID];
						item.UpdateItem(achievement.completed, data.progress);
					}
				});

				//Sort item by progress
				items.Sort((item1, item2) => item1.Progress > item2.Progress);

				//Calculate total height
				float height = itemHeight * length + itemSpacing * (length + 1);
				// Example: three rows of height 100 with spacing 10 need 300 + 10 × 4 = 340; with
				// a default height of 500 the content stays 500.
				height = defaultContentSize.y > height ? defaultContentSize.y : height;

				//Set content view height
				myTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, height);

				//Adjust each item's Y pos and Height
				items.LoopAscending((index, item) =>
				{
					// Spacing sits above every row: with the numbers above, index 0 starts at 10
					// and index 1 at 100 + 20 = 120.
					float yPos = itemHeight * index + itemSpacing * (index + 1);
					// Passing false keeps the row's local layout values instead of its world
					// position, so the insets set next apply directly.
					item.RectTransform.SetParent(myTransform, false);
					item.RectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, yPos, itemHeight);
					item.RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, itemHeight);
				});
			}
		}

		private void OnAchievementsDescriptionUpdated(IAchievementDescription[] achievementDescriptions)
		{
			// The previous load's rows go; hidden descriptions get no row, and an empty load
			// (signed out) leaves no rows.
			DespawnItems();
			items = Array.ConvertAll(Array.FindAll(achievementDescriptions, description => !description.hidden), SpawnItem);
		}

		private AchievementsContentViewItemController SpawnItem(IAchievementDescription description)
		{
			// Instantiated without a parent; the row is attached to this transform later, when
			// progress is laid out.
			AchievementsContentViewItemController spawnedItem = Instantiate(achievementsContentItemPrefab);
			spawnedItem.Initialize(description.id, description.title, description.unachievedDescription, description.achievedDescription, description.image);
			return spawnedItem;
		}

		private void DespawnItems()
		{
			// Null before the first description load, when there is nothing to destroy.
			if (items != null)
				items.LoopDescending((index, item) => Destroy(item.gameObject));
		}
	}
}
