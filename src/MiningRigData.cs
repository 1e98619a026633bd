/*
 * Holds the per-level upgrade assets of a mining rig and overwrites their price and earnings from
 * a JSON string keyed by level index. CurrentData returns the entry at currentLevel, and
 * UpgradeData returns the entry after it. Both return null when the index is out of range.
 * SynchronizeData writes into the shared MiningRigUpgrade assets, so every reader of those assets
 * sees the new values.
 */
using System.Collections.Generic;
using UnityEngine;
using CybeVo;
using SimpleJSON;

namespace CryptoKing
{
    [CreateAssetMenu(menuName = "Crypto King/Mining/Rig Data")]
    public class MiningRigData : ScriptableObject
    {
        #region Configuration Fields
        [Header("Configuration Fields")]
        [SerializeField]
        private IntReference currentLevel = default;
        [SerializeField]
        private List<MiningRigUpgrade> upgradeDatas;
        #endregion

        #region Required Fields
        [Header("Required Fields"), SerializeField]
        private string amountKey = string.Empty;
        [SerializeField]
        private string earningsPerMineKey = string.Empty;
        #endregion

        /// <summary>
        ///     Gets the data of the next mining rig level.
        /// </summary>
        public MiningRigUpgrade UpgradeData
        {
            get
            {
                // At the last level there is no next entry. For example, with 3 entries and level
                // 2, this returns null.
                return
                    (int)currentLevel < 0 || (int)currentLevel >= upgradeDatas.Count - 1
                    ? null
                    : upgradeDatas[(int)currentLevel + 1];
            }
        }

        /// <summary>
        ///     Gets the data of the current mining rig level.
        /// </summary>
        public MiningRigUpgrade CurrentData
        {
            get
            {
                return 
                    (int)currentLevel < 0 || (int)currentLevel >= upgradeDatas.Count 
                    ? null 
                    : upgradeDatas[(int)currentLevel];
            }
        }

        #region Public Methods
        /// <summary>
        ///     Synchronizes the data according to the network fetched data.
        /// </summary>
        /// <param name="fetchedData"> The fetched data. </param>
        public void SynchronizeData(string fetchedData)
        {
            JSONNode parameterFetchedData = JSON.Parse(fetchedData);

            // The loop follows the list, so JSON entries beyond its count are ignored.
            for (int i = 0; i < upgradeDatas.Count; i++)
            {
                MiningRigUpgrade data = upgradeDatas[i];

                // Levels are looked up by their index as a string key, so "0" is the first entry.
                JSONNode rigVariations = parameterFetchedData[i.ToString()];
                data.price = rigVariations[amountKey].AsFloat;
                data.earningsPerMine = rigVariations[earningsPerMineKey].AsFloat;
            }
        }
        #endregion
    }
}
