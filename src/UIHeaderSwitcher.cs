/*
 * Sets the header sprite and text color from the currency collection entry for a crypto ID, using
 * the shared variable's current value when no ID is passed.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using CybeVo;

namespace CryptoKing
{
    public class UIHeaderSwitcher : MonoBehaviour
    {
        [Header ("Required Fields")]
        [SerializeField]
        private StringVariable cryptoID;

        [SerializeField]
        private CurrencyCollection currencyCollection;

        [Space]
        [SerializeField]
        private Image imgHeader;

        [SerializeField]
        private TextMeshProUGUI txtHeader;



        public void UpdateHeader () => this.UpdateHeader (this.cryptoID.Value);

        public void UpdateHeader (string cryptoID)
        {
            // The header text itself is left unchanged; only its color follows the currency.
            this.imgHeader.sprite = this.currencyCollection [cryptoID].header;
            this.txtHeader.color = this.currencyCollection [cryptoID].textColor;
        }
    }
}
