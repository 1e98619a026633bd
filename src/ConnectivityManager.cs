/*
 * Reports whether the device has any internet reachability by raising one of two UnityEvents. The
 * check runs when called, and once in Start if autoCheckOnStart is set.
 */
using CybeVo;
using UnityEngine;
using UnityEngine.Events;

namespace CryptoKing
{
    public class ConnectivityManager : MonoBehaviour
    {
        [Header("Configuration Fields")]
        [SerializeField] private bool autoCheckOnStart = true;

        [Header("Events")]
        public UnityEvent onConnectivityAvailable;
        public UnityEvent onConnectivityUnavailable;

        public void CheckConnectivity()
        {
            // If no internet reachability
            if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
            {
                onConnectivityUnavailable.Invoke();
            }
            else
            {
                // Any reachability type, carrier data or local network, counts as available.
                // Reachability describes the network type only, so a server may still not answer.
                onConnectivityAvailable.Invoke();
            }
        }

        private void Start()
        {
            // With autoCheckOnStart off, nothing fires until a caller invokes CheckConnectivity.
            if (autoCheckOnStart)
                CheckConnectivity();
        }
    }

} // CryptoKing namespace
