/*
 * An asset that maps a rank to its display configuration: the indexer searches the configurations
 * for one whose Position equals the rank and falls back to the default one.
 */
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    [CreateAssetMenu(menuName = "Crypto King/Ranking/Configuration Collection")]
    public class RankingDisplayConfigurationCollection : ScriptableObject
    {
		#region Inspector Variables

		[SerializeField] RankingDisplayConfiguration[] configurations = null;
		[SerializeField] RankingDisplayConfiguration defaultConfiguration = null;
		[SerializeField] RankingDisplayConfiguration playerConfiguration = null;

        #endregion


        #region Getter/Setter

		public RankingDisplayConfiguration this[int position]
		{
			get
			{
				var config = configurations.FindItemByLoopAscending((RankingDisplayConfiguration displayConfig) =>
				{
					return displayConfig.Position.Equals(position);
				});
				// If the search result is null, for example rank 7 when entries exist only for
				// ranks 1 to 3, defaultConfiguration is returned.
				return config != null ? config : defaultConfiguration;
			}
		}

		/// <summary>
		/// Returned as assigned in the inspector; the indexer never returns it.
		/// </summary>
		public RankingDisplayConfiguration PlayerConfiguration
		{
			get
			{
				return playerConfiguration;
			}			
		}

		#endregion
    }
}
