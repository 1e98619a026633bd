/*
 * Asset listing currency details, with lookup by position or by ID through a dictionary built in
 * OnEnable. An ID used twice, or a null ID, makes Dictionary.Add throw and stops the build
 * partway. The string indexer throws KeyNotFoundException for an unknown ID, so check ContainsKey
 * first. Count does not guard against a null array.
 */
using System.Collections.Generic;
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    [CreateAssetMenu(menuName = "Crypto King/Currencies/Collection")]
    public class CurrencyCollection : ScriptableObject
    {
        [Header("Collections")]
        [SerializeField]
        private CurrencyDetail[] currencies = null;

        private Dictionary<string, CurrencyDetail> collectionDictionary;

        public CurrencyDetail this[string cryptoID]
        {
            get
            {
                return collectionDictionary[cryptoID];
            }
        }

        public CurrencyDetail this[int index]
        {
            get
            {
                return currencies[index];
            }
        }

        public int Count
        {
            get
            {
                return currencies.Length;
            }
        }

        public bool ContainsKey(string cryptoID)
        {
            return collectionDictionary.ContainsKey(cryptoID);
        }

        private void OnEnable()
        {
            // The dictionary is rebuilt from scratch each time the asset is enabled, so IDs added
            // or removed since then are picked up here.
            collectionDictionary = new Dictionary<string, CurrencyDetail>();

            if (currencies != null)
            {
                currencies.ForEach(detail =>
                {
                    collectionDictionary.Add(detail.ID, detail);
                });
            }
        }
    }
}
