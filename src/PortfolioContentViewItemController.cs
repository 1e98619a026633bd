/*
 * Displays one wallet holding as a portfolio row. UpdateDisplay stores the currency detail and
 * holding and fills the static texts; each live-rate update received while enabled recomputes the
 * current value and the gain or loss against the total cost, coloring both. The row also keeps the
 * logical inset and height that the content controller animates from. A tap is forwarded through
 * OnItemSelected, and OpenUrl passes the holding's crypto ID to onSwitchToItem.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CybeVo;

namespace CryptoKing
{
    public class PortfolioContentViewItemController : MonoBehaviour
    {
        [Header ("Configuration Fields")]
        [SerializeField]
        private string amountDisplayFormat = string.Empty;
        [SerializeField]
        private string currentValueDisplayFormat = string.Empty;
        [SerializeField]
        private Color gainColor = Color.green;
        [SerializeField]
        private Color lossColor = Color.red;

        [Header ("Required Fields")]
        [SerializeField]
        private TextMeshProUGUI labelText;
        [SerializeField]
        private TextMeshProUGUI amountText;
        [SerializeField]
        private TextMeshProUGUI currentValueText;
        [SerializeField]
        private TextMeshProUGUI averageCostText;
        [SerializeField]
        private TextMeshProUGUI gainText;

        [SerializeField]
        private Image urlButtonImage;
        [SerializeField]
        private Image portImage;

        [SerializeField]
        private GraphDataCollection liveDataCollection;



        private RectTransform myTransform;
        private CurrencyDetail detail;
        private TradeWalletItem item;
        private float currentInset;
        /// <summary>
        /// Logical inset and height written by SetInsetAndHeight; animations read them as start
        /// points, so mid-animation they differ from the rect.
        /// </summary>
        private float currentHeight;

        public event System.Action<PortfolioContentViewItemController> OnItemSelected;
        public UnityEventWithStringParams onSwitchToItem;



        public RectTransform RectTransform { get { return this.myTransform; } }
        public float Inset { get { return this.currentInset; } }
        public float Height { get { return this.currentHeight; } }



        public void UpdateDisplay (CurrencyDetail detail, TradeWalletItem item)
        {
            this.detail = detail;
            this.item = item;

            this.labelText.SetText (detail.Name);
            this.amountText.SetText (string.Format (this.amountDisplayFormat, item.CryptoID, item.TotalAmount.ToString ("N2")));
            // C0 uses the current culture's currency symbol with no decimals.
            this.averageCostText.SetText (item.AverageCost.ToString ("C0"));
            this.portImage.sprite = detail.PortSprite;
        }

        /// <summary>
        /// Only records the values; the caller moves the rect itself.
        /// </summary>
        public void SetInsetAndHeight (float inset, float height)
        {
            this.currentInset = inset;
            this.currentHeight = height;
        }

        public void OpenUrl ()
        {
            this.onSwitchToItem.Invoke (this.item.CryptoID);
        }

        public void TriggerItemSelected ()
        {
            // With no subscriber, such as while the content view is disabled, a tap does nothing.
            this.OnItemSelected?.Invoke (this);
        }



        private void Awake ()
        {
            this.InitializeComponentVar (ref myTransform);
        }

        private void OnEnable ()
        {
            this.liveDataCollection.OnCollectionUpdated += this.OnDataCollectionUpdated;
        }

        private void OnDisable ()
        {
            this.liveDataCollection.OnCollectionUpdated -= this.OnDataCollectionUpdated;
        }

        private void Start ()
        {
            // Refreshes once if rates arrived before this row subscribed; Start runs after the
            // spawning code has called UpdateDisplay, so detail and item are set.
            if (this.liveDataCollection.Count > 0)
                this.OnDataCollectionUpdated ();
        }

        private void OnDataCollectionUpdated ()
        {
            var data = this.liveDataCollection [this.detail.ID];
            float currentRate = data.Rate;
            float currentValue = currentRate * this.item.TotalAmount;

            this.currentValueText.SetText (string.Format (this.currentValueDisplayFormat, currentValue.ToString ("N2")));

            // Total cost basis: average cost per unit times units held.
            float averageCost = this.item.AverageCost * this.item.TotalAmount;
            // A value equal to the cost is colored as a loss.
            var gainAmountColor = currentValue > averageCost ? this.gainColor : this.lossColor;
            this.urlButtonImage.color = gainAmountColor;


            var gainAmount = currentValue - averageCost;
            // A zero cost shows no gain rather than infinity or NaN. For example, a cost of 100 and
            // a value of 120 gives 0.2, shown as 20.0%.
            float percentage = averageCost != 0 ? gainAmount / averageCost : 0;

            this.gainText.SetText (percentage.ToString ("P1"));
            // The percentage text and the button image share the same gain or loss color.
            this.gainText.color = gainAmountColor;
        }
    }
}
