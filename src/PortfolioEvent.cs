/*
 * Shared event asset that makes every registered currency switcher activate a given crypto ID;
 * switchers register and unregister themselves in OnEnable and OnDisable.
 */
using UnityEngine;
using CybeVo;

namespace CryptoKing
{
    [CreateAssetMenu (menuName = "Crypto King/Serialized Events/Portfolio Event")]
    public class PortfolioEvent : SerializedEvent<UICurrencySwitcher>
    {
        public void SwitchGraph (string cryptoID)
        {
            this.eventListeners.ForEach
            (
                currencySwitcher =>
                {
                    currencySwitcher.ActivateCurrency (cryptoID);
                }
            );
        }
    }
}
