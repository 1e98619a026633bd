using UnityEngine;

namespace CryptoKing
{
    /// <summary>
    ///     The syncer of the mining rig data.
    /// </summary>
    public class MiningRigDataSyncer : MonoBehaviour
    {
        #region Required Fields
        [SerializeField]
        private MiningRigData rigData = null;
        #endregion

        #region Configuration Fields
        [Header("Configuration Fields"), SerializeField]
        private bool dontDestroyOnLoad = true;
        #endregion

        #region Required Fields
        [Header("Required Fields"), SerializeField]
        private string upgradeKey = string.Empty;
        [SerializeField]
        private string defaultData = string.Empty;
        #endregion

        #region Private Methods
        /// <summary>
        ///     Keeps the game object alive across scene loads when configured to.
        /// </summary>
        private void Awake()
        {
            if (dontDestroyOnLoad)
            {
                // Keeps syncing across scene changes, since the rig data asset outlives any one
                // scene.
                DontDestroyOnLoad(gameObject);
            }
        }

        /// <summary>
        ///     Invokes the sync, and ties it to the update event.
        /// </summary>
        private void Start()
        {
            // Subscribes before the first sync, so remote updates arriving later also re-apply the
            // data.
            RemoteSettings.Updated += Sync;
            Sync();
        }

        /// <summary>
        ///     Syncronizes the mining rig data.
        /// </summary>
        private void Sync()
        {
            string fetchedData = RemoteSettings.GetString(upgradeKey);
            // An empty remote string falls back to the local default JSON.
            string data = fetchedData.Length > 0 ? fetchedData : defaultData;

            rigData.SynchronizeData(data);
        }

        /// <summary>
        ///     Unties the sync from the update event, which outlives this object.
        /// </summary>
        private void OnDestroy()
        {
            RemoteSettings.Updated -= Sync;
        }
        #endregion
    }
}
