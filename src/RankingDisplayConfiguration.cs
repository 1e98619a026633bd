/*
 * An asset that describes how one leaderboard rank is drawn: the rank it matches and the colours
 * for its number and background, read-only at runtime.
 */
using UnityEngine;

namespace CryptoKing
{
    [CreateAssetMenu(menuName = "Crypto King/Ranking/Display Configuration")]
    public class RankingDisplayConfiguration : ScriptableObject
    {
        #region Inspector Variables

		[Header("Configuration Fields")]
		[SerializeField] int position = 0;
		[SerializeField] Color positionColor = Color.white;
		[SerializeField] Color bgColor = Color.white;

        #endregion


        #region Getter/Setter

		public int Position
		{
			get
			{
				return this.position;
			}
		}

		public Color PositionColor
		{
			get
			{
				return this.positionColor;
			}
		}

		public Color BGColor
		{
			get
			{
				return this.bgColor;
			}
		}

		#endregion
    }
}
