/*
 * Builds one row per wallet holding inside a vertical content rect and animates an accordion-style
 * focus. Selecting a row grows it by itemGrowSize and pushes later rows down; selecting the same
 * row again returns every row to its base height. InitializeContentView, called from the scroll
 * view's Start with the viewport size, sizes the content to at least the viewport, spawns and
 * places the rows, and wires each row's selection to FocusItemAndResizeContentView; an empty
 * wallet instead fires onShowPortfolioEmpty after a delay. Each resize runs as one coroutine for
 * the content plus one per row, and animatingItemsCount tracks them so new selections are dropped
 * while any runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using CybeVo;

namespace CryptoKing
{
    public class PortfolioContentViewController : MonoBehaviour
    {
        [Header ("Configuration Fields")]
        [SerializeField]
        private float itemFocusDuration;
        [SerializeField]
        private float itemSpacing;
        [SerializeField]
        private float itemGrowSize;

        [SerializeField]
        private float showPortfolioEmptyDelay;

        [Header ("Required Fields")]
        [SerializeField]
        private PortfolioContentViewItemController portfolioContentItemPrefab;
        [SerializeField]
        private CurrencyCollection currencyCollection;
        [SerializeField]
        private TradeWallet wallet;

        private Coroutine focusCoroutine;

        /// <summary>
        /// Reused yield instruction, so each animation step waits for the end of the frame without
        /// allocating a new one.
        /// </summary>
        private WaitForEndOfFrame focusInterval;

        private RectTransform myTransform;
        private PortfolioContentViewItemController [] items;
        private PortfolioContentViewItemController currentSelectedItem;
        /// <summary>
        /// Base height of every row, taken from the prefab's rect in Awake.
        /// </summary>
        private float itemHeight;

        /// <summary>
        /// Number of resize coroutines still running; FocusItemAndResizeContentView does nothing
        /// while this is above zero.
        /// </summary>
        private int animatingItemsCount;

        public UnityEvent onShowPortfolioEmpty;



        /// <summary>
        /// Viewport size from InitializeContentView: its width is kept for the content and its
        /// height is the minimum content height.
        /// </summary>
        private Vector2 defaultContentSize = Vector2.zero;




        public void InitializeContentView (Vector2 contentSize)
        {
            this.defaultContentSize = contentSize;

            int itemsCount = this.wallet.Count;
            if (itemsCount > 0)
            {
                // Example: itemHeight 100, spacing 10 and 3 holdings give 330; a 400-high viewport
                // keeps the content at 400.
                float height = (this.itemHeight + this.itemSpacing) * itemsCount;
                float finalHeight = height > contentSize.y ? height : contentSize.y;
                this.myTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, 0, finalHeight);
                this.items = new PortfolioContentViewItemController [itemsCount];

                for (int i = 0; i < itemsCount; i++)
                {
                    var item = this.items [i] = this.SpawnItem ();

                    // Row i sits below i rows and i + 1 gaps: with height 100 and spacing 10, rows
                    // start at 10, 120 and 230.
                    float inset = (this.itemHeight * i) + (this.itemSpacing * (i + 1));
                    // worldPositionStays is false, so the row takes its placement from the content
                    // rect instead of keeping the prefab's world position.
                    item.RectTransform.SetParent (this.myTransform, false);
                    item.RectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, inset, this.itemHeight);
                    item.RectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, this.itemHeight);

                    var portfolioItem = this.wallet [i];
                    var contentDetail = this.currencyCollection [portfolioItem.CryptoID];
                    // Records inset and height in the row; the resize coroutines start from these
                    // stored values, not from the rect.
                    item.SetInsetAndHeight (inset, this.itemHeight);
                    item.UpdateDisplay (contentDetail, portfolioItem);
                    // items is still null during the first OnEnable, so the first subscription
                    // happens here; OnDisable and OnEnable redo it later.
                    item.OnItemSelected += this.FocusItemAndResizeContentView;
                }
            }
            else
            {
                // With no holdings no rows are made and items stays null.
                this.ExecuteOnTimer (this.showPortfolioEmptyDelay, this.onShowPortfolioEmpty.Invoke);
            }
        }



        private void Awake ()
        {
            this.InitializeComponentVar (ref this.myTransform);
            this.focusInterval = new WaitForEndOfFrame ();
            // Must run before InitializeContentView, which needs itemHeight and myTransform.
            this.itemHeight = this.portfolioContentItemPrefab.GetComponent<RectTransform> ().rect.height;
        }

        /// <summary>
        /// Hooks the rows' selection up again when the view is enabled again.
        /// </summary>
        private void OnEnable ()
        {
            if (this.items != null)
            {
                this.items.LoopAscending ((index, item) =>
                {
                    item.OnItemSelected += this.FocusItemAndResizeContentView;
                });
            }
        }

        /// <summary>
        /// Unhooks the selection handler; rows stay alive. The resize animations stop with the view,
        /// so none is counted as running any more.
        /// </summary>
        private void OnDisable ()
        {
            if (this.items != null)
            {
                this.items.LoopAscending ((index, item) =>
                {
                    item.OnItemSelected -= this.FocusItemAndResizeContentView;
                });
            }
            this.animatingItemsCount = 0;
        }

        private PortfolioContentViewItemController SpawnItem ()
        {
            return Instantiate (this.portfolioContentItemPrefab);
        }

        #region Item Focus Behaviors
        /// <summary>
        /// Animates the content back to its base height and every row back to itemHeight at its
        /// original inset, then clears the selection so the next tap on any row focuses it.
        /// </summary>
        private void ResetItemsAndResizeContentView ()
        {
            this.CalculateSizeAndResizeContent ();

            float inset = 0f;
            this.items.LoopAscending ((index, item) =>
            {
                // Spacing is added before each row, so the insets match those set in
                // InitializeContentView.
                inset += this.itemSpacing;
                this.StartCoroutine (this.ResizeContentItems (item, inset, this.itemHeight));

                inset += this.itemHeight;
            });

            this.currentSelectedItem = null;
        }

        private void FocusItemAndResizeContentView (PortfolioContentViewItemController selectedItem)
        {
            // Taps during an animation are dropped, so focus changes never overlap.
            if (this.animatingItemsCount > 0)
                return;

            // A different row, or no current selection, grows the tapped row; tapping the focused
            // row again collapses all rows.
            if (this.currentSelectedItem != selectedItem)
            {
                // The content grows by exactly one itemGrowSize, the extra height of the single
                // focused row.
                this.CalculateSizeAndResizeContent (this.itemGrowSize);

                float inset = 0f;
                this.items.LoopAscending ((index, item) =>
                {
                    inset += this.itemSpacing;
                    this.StartCoroutine (
                        this.ResizeContentItems (item,
                        inset, !item.Equals (selectedItem) ? this.itemHeight : this.itemHeight + this.itemGrowSize));

                    // Example: height 100, spacing 10, grow 50, middle of three rows selected:
                    // insets 10, 120 and 280, with the selected row 150 high.
                    inset += !item.Equals (selectedItem) ? this.itemHeight : this.itemHeight + this.itemGrowSize;
                });

                this.currentSelectedItem = selectedItem;
            }
            else
            {
                this.ResetItemsAndResizeContentView ();
            }
        }

        /// <summary>
        /// Height is (row + spacing) per row plus the offset, but never less than the viewport
        /// height.
        /// </summary>
        private void CalculateSizeAndResizeContent (float offsetSpacing = 0f)
        {
            var itemCount = this.items.Length;
            var windowHeight = this.defaultContentSize.y;
            // Example: three rows of 100 + 10 with an offset of 50 give 380, below a 400 viewport,
            // so the target stays 400.
            var contentHeight = (this.itemHeight + this.itemSpacing) * itemCount + offsetSpacing;

            float targetHeight = contentHeight > windowHeight ? contentHeight : windowHeight;
            this.StartCoroutine (this.ResizeContent (targetHeight));
        }
        #endregion

        #region Animation Behaviors
        /// <summary>
        /// Linearly moves the content height from its current rect height to targetHeight over
        /// itemFocusDuration, then sets the exact target so the last step lands on it.
        /// </summary>
        private IEnumerator ResizeContent (float targetHeight)
        {
            this.animatingItemsCount++;

            float timeElapsed = 0f;
            float currentHeight = this.myTransform.rect.height;
            float heightDifference = targetHeight - currentHeight;
            while (timeElapsed < this.itemFocusDuration)
            {
                float t = timeElapsed / this.itemFocusDuration;
                // The width is set to the stored viewport width on every step.
                this.myTransform.sizeDelta = new Vector2 (this.defaultContentSize.x, currentHeight + (heightDifference * t));

                yield return this.focusInterval;
                // Time is added after the yield, so the first step draws t = 0, and a duration of
                // zero or less skips the loop and jumps straight to the target.
                timeElapsed += Time.deltaTime;
            }

            this.myTransform.sizeDelta = new Vector2 (this.defaultContentSize.x, targetHeight);
            this.animatingItemsCount--;
        }

        /// <summary>
        /// Animates a row from its stored Inset and Height to the targets, then stores the targets
        /// back in the row so the next animation starts from them.
        /// </summary>
        private IEnumerator ResizeContentItems (PortfolioContentViewItemController item, float targetInset, float targetHeight)
        {
            this.animatingItemsCount++;

            float timeElapsed = 0f;
            float insetDifference = targetInset - item.Inset;
            float heightDifference = targetHeight - item.Height;
            while (timeElapsed < this.itemFocusDuration)
            {
                float t = timeElapsed / this.itemFocusDuration;
                // The stored start values stay fixed until the end, so each step is the start plus
                // a fraction of the full difference.
                item.RectTransform.SetInsetAndSizeFromParentEdge
                    (RectTransform.Edge.Top, item.Inset + (insetDifference * t), item.Height + (heightDifference * t));

                yield return this.focusInterval;
                timeElapsed += Time.deltaTime;
            }

            item.SetInsetAndHeight (targetInset, targetHeight);
            item.RectTransform.SetInsetAndSizeFromParentEdge (RectTransform.Edge.Top, targetInset, targetHeight);

            this.animatingItemsCount--;
        }
        #endregion
    }
}
