using UnityEngine;
namespace DallaVo.Ui
{
	/// <summary>
	/// For screen-space overlay canvases, where a world position is a screen position.
	/// </summary>
	public static class RectTransformExtensions
	{
		/// <summary>
		/// The screen position of the point at pivot (0..1 across the rect).
		/// </summary>
		public static Vector2 GetScreenPosition(this RectTransform rectTransform, Canvas canvas, Vector2 pivot)
		{
			Vector2 offset = PivotOffset(rectTransform, pivot);
			Vector3 position = rectTransform.position;
			return new Vector2(position.x + offset.x, position.y + offset.y);
		}

		/// <summary>
		/// Moves the rect so that its point at pivot lies at the screen position.
		/// </summary>
		public static void SetScreenPosition(this RectTransform rectTransform, Canvas canvas, Vector2 position, Vector2 pivot)
		{
			Vector2 offset = PivotOffset(rectTransform, pivot);
			rectTransform.position = new Vector3(position.x - offset.x, position.y - offset.y, rectTransform.position.z);
		}

		static Vector2 PivotOffset(RectTransform rectTransform, Vector2 pivot)
		{
			Vector2 size = rectTransform.sizeDelta;
			Vector3 scale = rectTransform.lossyScale;
			return new Vector2((pivot.x - rectTransform.pivot.x) * size.x * scale.x, (pivot.y - rectTransform.pivot.y) * size.y * scale.y);
		}
	}
}
