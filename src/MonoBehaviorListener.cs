/*
 * Forwards Start, OnEnable and OnDisable to UnityEvents wired in the inspector, so scene setup can
 * react to this object's life cycle. On first activation OnEnable fires before Start, and Start
 * fires only once.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CryptoKing
{
    public class MonoBehaviorListener : MonoBehaviour
    {
        [SerializeField]
        private UnityEvent OnStartEvent;
        [SerializeField]
        private UnityEvent OnEnableEvent;
        [SerializeField]
        private UnityEvent OnDisableEvent;

        #region MonoBehaviour Messages

        private void OnEnable()
        {
            if (OnEnableEvent != null)
            {
                OnEnableEvent.Invoke();
            }
        }

        private void OnDisable()
        {
            if (OnDisableEvent != null)
            {
                OnDisableEvent.Invoke();
            }
        }

        private void Start()
        {
            if (OnStartEvent != null)
            {
                OnStartEvent.Invoke();
            }
        }

        #endregion
    }
}
