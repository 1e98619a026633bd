/*
 * Sizes the ranking content to the scroll view. Awake caches the ScrollRect and this object's
 * RectTransform, and Start passes the rect's current width and height to the content controller,
 * which uses the height as the minimum height of the list.
 */
using UnityEngine;
using UnityEngine.UI;
using CybeVo;

namespace CryptoKing
{ 
	[RequireComponent(typeof(ScrollRect))]
	public class RankingScrollViewController : MonoBehaviour
	{
		#region Inspector Variables

		[Header("Required Fields")]
		[SerializeField] ScrollRect myScrollRect = null;

		[SerializeField] RankingContentViewController contentController = null;

		#endregion


		#region Member Variables

		private RectTransform myRectTransform;

		#endregion


		#region Unity Callbacks

		private void Awake()
		{
			this.InitializeComponentVar(ref myScrollRect);
			this.InitializeComponentVar(ref myRectTransform);
		}

		private void Start()
		{
			Vector2 contentSize = new Vector2(myRectTransform.rect.width, myRectTransform.rect.height);
			contentController.InitializeContentView(contentSize);
		}
		
		#endregion
	}
}
