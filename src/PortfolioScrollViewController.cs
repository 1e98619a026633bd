/*
 * Passes the scroll view's own rect size to the portfolio content controller in Start, so rows are
 * laid out against the visible area.
 */
using UnityEngine;

namespace CryptoKing
{
    [RequireComponent (typeof(UnityEngine.UI.ScrollRect))]
    public class PortfolioScrollViewController : MonoBehaviour
    {
        [Header ("Required Fields")]
        [SerializeField]
        private UnityEngine.UI.ScrollRect myScrollRect;

        [SerializeField]
        private PortfolioContentViewController contentController;

        private RectTransform myRectTransform;



        private void Awake ()
        {
            this.InitializeComponentVar (ref this.myScrollRect);
            this.InitializeComponentVar (ref this.myRectTransform);
        }

        private void Start ()
        {
            // Runs in Start, after Awake has filled myRectTransform, and gives the content its
            // minimum height and its width.
            var size = new Vector2 (this.myRectTransform.rect.width, this.myRectTransform.rect.height);
            this.contentController.InitializeContentView (size);
        }
    }
}
