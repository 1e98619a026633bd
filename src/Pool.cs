using System.Collections.Generic;
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    /// <summary>
    /// Keeps idle instances of prefabs, keyed by the prefab's Transform, so they can be handed out
    /// and taken back. Awake fills the dictionary with disabled instances for each PoolDetail.
    /// Spawn takes the first idle instance or makes a new one. Despawn parks an instance under this
    /// object, or destroys it when the list is at its limit or the prefab is unknown. Spawn and
    /// Despawn need Awake to have run.
    /// </summary>
    public class Pool : MonoBehaviour
    {
        #region Configuration Fields

        [Header("Configuration Fields")]
        [SerializeField]
        private PoolDetail[] poolDetails;

        #endregion

        private Transform myTransform;
        /// <summary>
        /// Each list holds only idle instances; instances in use are not tracked.
        /// </summary>
        private Dictionary<Transform, List<Transform>> poolDictionary;

        #region Public Methods

        public Transform Spawn(Transform prefab)
        {
            if (poolDictionary.ContainsKey(prefab))
            {
                var list = poolDictionary[prefab];

                if (list.Count > 0)
                {
                    var item = list.First();
                    list.RemoveAt(0);

                    // Moves the instance to the scene root and activates it; the caller sets its
                    // position.
                    item.SetParent(null);
                    item.gameObject.SetActive(true);

                    return item;
                }
                else
                {
                    // A new instance is handed out without being listed; Despawn lists it when idle.
                    return Instantiate(prefab);
                }
            }

            var newItem = Instantiate(prefab);
            // A prefab with no detail is registered here with an empty list, so later Despawns
            // keep its instances, with no limit.
            poolDictionary.Add(prefab, new List<Transform>());

            return newItem;
        }

        public void Despawn(Transform prefab, Transform item)
        {
            if (poolDictionary.ContainsKey(prefab))
            {
                var list = poolDictionary[prefab];

                // The detail whose prefab is this prefab sets the poolLimit.
                var detail = poolDetails.FindItemByLoopAscending(currentDetail => currentDetail.prefab == prefab);
                // The default poolLimit of -1 sets no limit.
                if (detail != null && detail.poolLimit >= 0 && list.Count >= detail.poolLimit)
                {
                    // With poolLimit 3 and three idle instances, a fourth returned instance is
                    // destroyed; a limit of 0 destroys every returned instance.
                    Destroy(item.gameObject);
                    return;
                }

                DisableItem(item);
                list.Add(item);
            }
            else
            {
                // Instances of a prefab never registered with this pool are destroyed.
                Destroy(item.gameObject);
            }
        }

        #endregion

        private void Awake()
        {
            myTransform = transform;

            Initialize();
        }

        private void Initialize()
        {
            poolDictionary = new Dictionary<Transform, List<Transform>>();

            poolDetails.ForEach(InitializePoolDetail);
        }

        private void InitializePoolDetail(PoolDetail detail)
        {
            // initialSpawnCount is capped at poolLimit, unless the limit is -1 (none).
            var spawnCount = detail.poolLimit < 0 || detail.initialSpawnCount <= detail.poolLimit ? detail.initialSpawnCount : detail.poolLimit;
            var listItems = new List<Transform>();
            for (int i = 0; i < spawnCount; i++)
            {
                var item = Instantiate(detail.prefab);
                DisableItem(item);
                listItems.Add(item);
            }
            // Dictionary.Add throws if two details share a prefab.
            poolDictionary.Add(detail.prefab, listItems);
        }

        private void DisableItem(Transform item)
        {
            // Idle instances are parented under the pool and deactivated.
            item.SetParent(myTransform);
            item.gameObject.SetActive(false);
        }
    }

    [System.Serializable]
    public class PoolDetail
    {
        public Transform prefab;
        public int initialSpawnCount;
        public int poolLimit = -1;
    }
}
