/*
 * Asset describing one currency: its ID, display name, details text, link, and sprites used for
 * display and ranking. Text fields are serialized privately and exposed read-only, while the icon,
 * header and text colour stay public fields. The private name field hides the inherited
 * Object.name, so Name returns this serialized text and not the asset's object name.
 */
using UnityEngine;

namespace CryptoKing
{
    [CreateAssetMenu(menuName = "Crypto King/Currencies/Detail")]
    public class CurrencyDetail : ScriptableObject
    {
        [Header("Currency Details")]
        [SerializeField]
        private string cryptoID = null;

        [SerializeField]
        private string name = null;

        [SerializeField]
        private string details = null;

        [SerializeField]
        private string url = null;

        [Header("Display Settings")]
        public Sprite icon;

        [Space]
        public Sprite header;

        public Color textColor;

        [Header("Ranking Settings")]
        [SerializeField]
        private Sprite portSprite = null;

        public string ID
        {
            get
            {
                return cryptoID;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public string Details
        {
            get
            {
                return details;
            }
        }

        public string Url
        {
            get
            {
                return url;
            }
        }

        public Sprite PortSprite
        {
            get
            {
                return portSprite;
            }
        }
    }
}
