using UnityEngine;

/// <summary>
/// Clamping of a RectTransform's position into a limit rect, so the whole rect (or its collider) stays inside,
/// and the world-space bounds of a rect. Positions are in the limit rect's local space; the canvas forms
/// take the position in the canvas's scaled (screen) units.
/// </summary>
public static class RectTransformExtension
{
	public static Vector2 RectangleClamp(this RectTransform rectT, RectTransform limitRectT, Vector2 position) =>
		Clamp(rectT.rect.min, rectT.rect.max, limitRectT.rect, position, 1f);

	public static Vector2 CanvasRectangleClamp(this RectTransform rectT, Canvas limitCanvas, RectTransform limitRectT, Vector2 position) =>
		Clamp(rectT.rect.min, rectT.rect.max, limitRectT.rect, position, limitCanvas.scaleFactor);

	public static Vector2 ColliderRectangleClamp(this RectTransform rectT, RectTransform limitRectT, Vector2 position, Collider2D collider, RectOffset offset) =>
		ColliderCanvasRectangleClamp(rectT, null, limitRectT, position, collider, offset);

	/// <summary>
	/// The collider's bounds around the rect's position, padded by offset, are kept inside the limit rect.
	/// </summary>
	public static Vector2 ColliderCanvasRectangleClamp(this RectTransform rectT, Canvas limitCanvas, RectTransform limitRectT, Vector2 position, Collider2D collider, RectOffset offset)
	{
		Bounds bounds = collider.bounds;
		Vector2 origin = rectT.position;
		Vector2 min = (Vector2)bounds.min - origin - new Vector2(offset.left, offset.bottom);
		Vector2 max = (Vector2)bounds.max - origin + new Vector2(offset.right, offset.top);
		return Clamp(min, max, limitRectT.rect, position, limitCanvas ? limitCanvas.scaleFactor : 1f);
	}

	/// <summary>
	/// The box of the rect's four world corners.
	/// </summary>
	public static Bounds GetWorldSpaceBounds(this RectTransform rectTransform)
	{
		Vector3[] corners = new Vector3[4];
		rectTransform.GetWorldCorners(corners);
		Bounds bounds = default(Bounds);
		bounds.SetMinMax(Vector3.Min(corners[0], corners[2]), Vector3.Max(corners[0], corners[2]));
		return bounds;
	}

	// ownMin/ownMax: the extent around the position; limit: the rect to stay in; scale: units of position per rect unit.
	private static Vector2 Clamp(Vector2 ownMin, Vector2 ownMax, Rect limit, Vector2 position, float scale) =>
		new Vector2(Mathf.Clamp(position.x, (limit.xMin - ownMin.x) * scale, (limit.xMax - ownMax.x) * scale),
			Mathf.Clamp(position.y, (limit.yMin - ownMin.y) * scale, (limit.yMax - ownMax.y) * scale));
}
