/*
 * Sets up the AppsFlyer SDK once, in Start. It uses the key held in a string reference and the
 * app's bundle identifier.
 */
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    public class AppsFlyerInit : MonoBehaviour
    {
        [Header("Configuration Fields")]
        [SerializeField] private StringReference appsFlyerID;

        private void Start()
        {
            AppsFlyer.setAppsFlyerKey(appsFlyerID.Value);
            AppsFlyer.setAppID(Application.identifier);
            // Both listener registrations and the conversion-data load are made before init, and
            // all name the same callback object as init.
            AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");
            AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "didReceiveConversionDataWithError");
            AppsFlyer.init(appsFlyerID.Value, "AppsFlyerTrackerCallbacks");
        }
    }
}
