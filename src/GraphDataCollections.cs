/*
 * Builds one runtime GraphDataCollection for each raw snapshot, dates each one from its Unix
 * timestamp, and raises OnCollectionsUpdated once all of them are filled.
 */
using UnityEngine;
using CybeVo;
using CybeVo.Social.PlayFab;
using System;
using System.Collections.Generic;

namespace CryptoKing
{
    [CreateAssetMenu(menuName = "Crypto King/Graph Data Collections")]
    public class GraphDataCollections : ScriptableObject
    {
        [ReadOnly]
        public GraphDataCollection[] collections;

        public event Action OnCollectionsUpdated;

        public void InitializeCollections(List<RawData> rawJsonDatas)
        {
            collections = new GraphDataCollection[rawJsonDatas.Count];

            var lastIndex = rawJsonDatas.Count - 1;
            rawJsonDatas.LoopAscending((index, rawData) =>
            {
                // Fills the array back to front: with three snapshots, raw index 0 lands in
                // collections[2] and index 2 in collections[0].
                var collection = collections[lastIndex - index] = CreateInstance<GraphDataCollection>();

                // Seconds since the epoch are converted to local time, the same kind of time that
                // DateTime.Now gives elsewhere; the validity window stays at its default of 0.
                var rawDataDate = DateConstants.EpochDate.AddSeconds(rawData.TimeStamp).ToLocalTime();
                collection.UpdateGraphDataCollection(rawData.JsonData, rawDataDate);
            });

            if (OnCollectionsUpdated != null)
                OnCollectionsUpdated.Invoke();
        }

        private void OnValidate()
        {
            // Resets to an empty array whenever the asset is validated in the editor.
            collections = new GraphDataCollection[0];
        }
    }
}
