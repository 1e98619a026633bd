/*
 * Places pooled effect instances and hands them back to the pool after a set time for each kind of
 * effect. Each spawn takes an instance from the Pool keyed by its prefab, moves it, and schedules
 * a Despawn with the same prefab key through ExecuteOnTimer. The touch effect converts a screen
 * point through the camera cached in Awake. The other effects use stored world positions that the
 * setters can change between spawns.
 */
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    [RequireComponent(typeof(Pool))]
    public class EffectsSpawner : MonoBehaviour
    {
        #region Configuration Fields

        [Header("Configuration Fields")]
        [SerializeField]
        private float touchEffectDuration;
        [SerializeField]
        private float fillEffectDuration;
        [SerializeField]
        private float coinPopEffectDuration;
        [SerializeField]
        private float upgradeEffectDuration;

        [SerializeField]
        private Vector3 coinPopEffectPosition = Vector3.zero;
        [SerializeField]
        private Vector3 fillEffectSpawnPosition = Vector3.zero;
        [SerializeField]
        private Vector3 screenOffset = Vector3.zero;

        #endregion

        #region Required Fields

        [Header("Required Fields")]
        [SerializeField]
        private Pool myPool;
        [SerializeField]
        private Transform touchEffectPrefab;
        [SerializeField]
        private Transform upgradeEffectPrefab;
        [SerializeField]
        private Transform fillEffectPrefab;
        [SerializeField]
        private Transform coinPopEffectPrefab;

        #endregion

        private Camera mainCamera;

        #region Public Methods

        public void SpawnTouchEffect(Vector3 screenPosition)
        {
            var touchEffect = myPool.Spawn(touchEffectPrefab);
            // The z of screenPosition is taken as the distance in front of the camera, so a z of 0
            // gives a point in the camera's own plane; screenOffset is then added in world units.
            var worldPosition = mainCamera.ScreenToWorldPoint(screenPosition);
            touchEffect.position = worldPosition + screenOffset;
            // Despawn must get the same prefab that was spawned, because the pool files idle
            // instances under that prefab.
            this.ExecuteOnTimer(touchEffectDuration, () => myPool.Despawn(touchEffectPrefab, touchEffect));
        }

        public void SpawnUpgradeEffect(Vector3 spawnPosition)
        {
            var upgradeEffect = myPool.Spawn(upgradeEffectPrefab);
            upgradeEffect.position = spawnPosition;
            this.ExecuteOnTimer(upgradeEffectDuration, () => myPool.Despawn(upgradeEffectPrefab, upgradeEffect));
        }

        public void SpawnFillEffect()
        {
            var fillEffect = myPool.Spawn(fillEffectPrefab);
            fillEffect.position = fillEffectSpawnPosition;
            this.ExecuteOnTimer(fillEffectDuration, () => myPool.Despawn(fillEffectPrefab, fillEffect));
        }

        public void SpawnCoinPopEffect()
        {
            var coinPopEffect = myPool.Spawn(coinPopEffectPrefab);
            coinPopEffect.position = coinPopEffectPosition;
            this.ExecuteOnTimer(coinPopEffectDuration, () => myPool.Despawn(coinPopEffectPrefab, coinPopEffect));
        }

        public void SetCoinPopEffectSpawnPosition(Vector3 position)
        {
            // Affects only effects spawned after this call; ones already showing keep their
            // position.
            coinPopEffectPosition = position;
        }

        public void SetFillEffectSpawnPosition(Vector3 position)
        {
            fillEffectSpawnPosition = position;
        }

        #endregion

        private void Awake()
        {
            // Camera.main is the camera tagged MainCamera, so SpawnTouchEffect needs such a camera
            // and needs Awake to have run.
            mainCamera = Camera.main;
        }

        private void Reset()
        {
            // Reset is an editor-only message, sent when the component is added or reset from the
            // inspector.
            this.InitializeComponentVar(ref myPool);
        }
    }
}
