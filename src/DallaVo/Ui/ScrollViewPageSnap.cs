using UnityEngine;
namespace DallaVo.Ui
{
	/// <summary>
	/// A horizontal scroll view of pages as wide as itself, one a child of content, that moves
	/// content toward the active page each frame.
	/// </summary>
	public class ScrollViewPageSnap : MonoBehaviour
	{
		public RectTransform content;

		/// <summary>
		/// How fast content follows the active page; 0 jumps at once.
		/// </summary>
		public float smoothing;

		int activePage;

		public int PageCount
		{
			get
			{
				return content.childCount;
			}
		}

		/// <summary>
		/// Kept within the pages.
		/// </summary>
		public int ActivePage
		{
			get
			{
				return activePage;
			}
			set
			{
				activePage = Mathf.Clamp(value, 0, PageCount - 1);
			}
		}

		void Update()
		{
			float pageWidth = (transform as RectTransform).sizeDelta.x;
			Vector2 target = new Vector2(-activePage * pageWidth, content.anchoredPosition.y);
			content.anchoredPosition = smoothing == 0 ? target : Vector2.Lerp(content.anchoredPosition, target, Time.deltaTime * smoothing);
		}
	}
}
