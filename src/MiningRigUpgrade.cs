/*
 * Price and earnings of one rig level, overwritten by MiningRigData.SynchronizeData.
 */
using UnityEngine;

namespace CryptoKing
{
    [CreateAssetMenu(menuName = "Crypto King/Mining/Rig Upgrade")]
    public class MiningRigUpgrade : ScriptableObject
    {
        public float price = 0f;
        public float earningsPerMine = 0f;
    }
}
