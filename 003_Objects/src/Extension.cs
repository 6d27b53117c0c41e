/*
 * Static extension helpers for Unity game code: in-place and copying shuffles for lists and
 * arrays, duplicate-free adds, random picks, casts of non-generic lists and dictionaries to object
 * collections, child destruction and layer setting on transforms, screen-space rect tests and
 * clamping for UI elements, ScrollRect positioning, 2D bounds tests and predicate combinators. The
 * methods keep no state of their own, and their randomness comes from UnityEngine.Random. The
 * screen-space helpers go through GetScreenRect, so they depend on RuntimeData.mainCamera. Several
 * methods build on each other: ScrollToElement forwards to ScrollToElementReverse, and
 * GetRandomKeyValuePair calls the list Shuffle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Extension
{
	/// <summary>
	/// Reorders the list in place by walking it forward and swapping each slot with a random slot
	/// at or after it. A null list is logged and left alone, and an empty list is skipped.
	/// </summary>
	public static void Shuffle<T>(this List<T> array)
	{
		if (array == null)
		{
			Debug.LogError("Array was null");
			return;
		}
		if (array.Count > 0)
		{
			for (int i = 0; i < array.Count; i++)
			{
				// Picks from [i, Count), so every remaining item is equally likely. Example:
				// Count 10, i 2 gives an index in 2..9.
				int index = UnityEngine.Random.Range(i, array.Count);
				// Out-of-bounds picks are skipped and that slot keeps its item.
				if (index < array.Count)
				{
					T value = array[index];
					array[index] = array[i];
					array[i] = value;
				}
			}
		}
	}
	/// <summary>
	/// Contains uses the type's default equality, so the check is linear in the list size and an
	/// equal value already present is never added again.
	/// </summary>
	public static void AddUnique<TValue>(this List<TValue> list, TValue value)
	{
		if (!list.Contains(value))
		{
			list.Add(value);
		}
	}
	/// <summary>
	/// Copies listB, drops every copy whose value already appears in listA, then appends the rest.
	/// Duplicates inside listB itself are kept. Example: A [1,2] and B [2,3,3] append 3 and 3.
	/// </summary>
	public static void AddRangeUnique<TValue>(this List<TValue> listA, IEnumerable<TValue> listB)
	{
		List<TValue> values = new List<TValue>(listB);
		for (int i = 0; i < listA.Count; i++)
		{
			// Walks backward so that RemoveAt does not shift the next index still to be checked.
			for (int j = values.Count - 1; j >= 0; j--)
			{
				if (EqualityComparer<TValue>.Default.Equals(listA[i], values[j]))
				{
					values.RemoveAt(j);
				}
			}
		}
		listA.AddRange(values);
	}
	/// <summary>
	/// Moves items only a short way: each slot i swaps with a random slot among the next maxRange
	/// slots. Example: Count 10 and maxRange 3 let only i 0..5 swap, with i 2 swapping into 3, 4 or
	/// 5. Later slots change only when an earlier swap reaches them.
	/// </summary>
	public static void InRangeShuffle<T>(this List<T> array, int maxRange)
	{
		if (array == null)
		{
			Debug.LogError("Array was null");
			return;
		}
		if (array.Count > 0)
		{
			for (int i = 0; i < array.Count; i++)
			{
				int minInclusive = i + 1;
				int maxExclusive = i + maxRange + 1;
				// Skipped whenever the window would reach the end, so the tail slots never start a
				// swap.
				if (maxExclusive < array.Count)
				{
					int index = UnityEngine.Random.Range(minInclusive, maxExclusive);
					T value = array[index];
					array[index] = array[i];
					array[i] = value;
				}
			}
		}
	}
	/// <summary>
	/// Yields lazily, so the list is read only as the result is enumerated.
	/// </summary>
	public static IEnumerable<object> CastIEnumerableList(this IList list)
	{
		foreach (object entry in list)
		{
			yield return entry;
		}
	}
	/// <summary>
	/// The argument must implement IList or the cast throws. The result is a new list holding the
	/// same entries.
	/// </summary>
	public static List<object> CastToObjectList(object _list)
	{
		return ((IList)_list).CastIEnumerableList().ToList();
	}
	public static void Shuffle<T>(this T[] array)
	{
		if (array == null)
		{
			Debug.LogError("Array was null");
			return;
		}
		if (array.Length > 0)
		{
			for (int i = 0; i < array.Length; i++)
			{
				int index = UnityEngine.Random.Range(0, array.Length);
				T value = array[index];
				array[index] = array[i];
				array[i] = value;
			}
		}
	}
	/// <summary>
	/// Runs the same swap loop as the array Shuffle on a shallow Clone. The input keeps its order,
	/// and the elements themselves are shared with the copy.
	/// </summary>
	public static T[] ReturnShuffle<T>(this T[] array)
	{
		if (array == null)
		{
			Debug.LogError("Array was null");
			return null;
		}
		T[] shuffled = (T[])array.Clone();
		if (shuffled.Length > 0)
		{
			for (int i = 0; i < shuffled.Length; i++)
			{
				int index = UnityEngine.Random.Range(0, shuffled.Length);
				T value = shuffled[index];
				shuffled[index] = shuffled[i];
				shuffled[i] = value;
			}
		}
		return shuffled;
	}
	public static void InRangeShuffle<T>(this T[] array, int maxRange)
	{
		if (array == null)
		{
			Debug.LogError("Array was null");
			return;
		}
		if (array.Length > 0)
		{
			for (int i = 0; i < array.Length; i++)
			{
				int minInclusive = i + 1;
				int maxExclusive = i + maxRange + 1;
				if (maxExclusive < array.Length)
				{
					int index = UnityEngine.Random.Range(minInclusive, maxExclusive);
					T value = array[index];
					array[index] = array[i];
					array[i] = value;
				}
			}
		}
	}
	public static void SwapValues<T>(this T[] array, int index1, int index2)
	{
		if (index1 < array.Length || index2 < array.Length)
		{
			T value = array[index1];
			array[index1] = array[index2];
			array[index2] = value;
			return;
		}
		throw new IndexOutOfRangeException();
	}
	/// <summary>
	/// The int form of Random.Range excludes its upper bound, so any index from 0 to Length-1 can
	/// be picked. An empty array throws.
	/// </summary>
	public static T GetRandomValue<T>(this T[] array)
	{
		return array[UnityEngine.Random.Range(0, array.Length)];
	}
	/// <summary>
	/// Picks a random key and returns it with its own value. Throws on an empty dictionary.
	/// </summary>
	public static KeyValuePair<TKey, TValue> GetRandomKeyValuePair<TKey, TValue>(this Dictionary<TKey, TValue> _dictionary)
	{
		List<TKey> keys = new List<TKey>(_dictionary.Keys);
		keys.Shuffle<TKey>();
		List<TValue> values = new List<TValue>(_dictionary.Values);
		values.Shuffle<TValue>();
		TKey key = keys[UnityEngine.Random.Range(0, keys.Count)];
		return new KeyValuePair<TKey, TValue>(key, _dictionary[key]);
	}
	/// <summary>
	/// Wraps the non-generic dictionary enumerator as a lazy sequence. The finally block disposes
	/// the enumerator if it is IDisposable, including when the caller stops enumerating early.
	/// </summary>
	public static IEnumerable<DictionaryEntry> CastIEnumerableDictionary(this IDictionary _IDictionary)
	{
		IDictionaryEnumerator enumerator = _IDictionary.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				DictionaryEntry entry = enumerator.Entry;
				yield return entry;
			}
		}
		finally
		{
			IDisposable disposable = enumerator as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
	}
	public static Dictionary<object, object> CastToObjectDictionary(object _dictionary)
	{
		// The argument must implement IDictionary. Its keys and values are copied into a new
		// dictionary typed as object.
		return ((IDictionary)_dictionary).CastIEnumerableDictionary().ToDictionary((DictionaryEntry entry) => entry.Key, (DictionaryEntry entry) => entry.Value);
	}
	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so queuing destruction while
	/// enumerating the transform leaves the child list intact. The children are still present and
	/// counted until then.
	/// </summary>
	public static void Clear(this Transform transform)
	{
		foreach (Transform child in transform)
		{
			Transform childTransform = child.GetComponent<Transform>();
			if (childTransform && childTransform != transform)
			{
				UnityEngine.Object.Destroy(childTransform.gameObject);
			}
		}
	}
	/// <summary>
	/// Walks a snapshot of the children, so destroying them during the loop skips none.
	/// </summary>
	public static void ClearImmediate(this Transform transform)
	{
		foreach (Transform child in transform.Cast<Transform>().ToList())
		{
			Transform childTransform = child.GetComponent<Transform>();
			if (childTransform && childTransform != transform)
			{
				UnityEngine.Object.DestroyImmediate(childTransform.gameObject);
			}
		}
	}
	/// <summary>
	/// Counts down from the last index. Because Destroy is deferred, childCount does not change
	/// until the frame ends.
	/// </summary>
	public static void DestroyAllChildren(this Transform _transform)
	{
		int index = _transform.childCount - 1;
		while (index >= 0 && _transform.childCount > 0)
		{
			UnityEngine.Object.Destroy(_transform.GetChild(index).gameObject);
			index--;
		}
	}
	/// <summary>
	/// DestroyImmediate removes each child at once, so counting down keeps the remaining indices
	/// valid. The childCount test ends the loop if the children run out early.
	/// </summary>
	public static void DestroyAllChildrenImmediate(this Transform _transform)
	{
		int index = _transform.childCount - 1;
		while (index >= 0 && _transform.childCount > 0)
		{
			UnityEngine.Object.DestroyImmediate(_transform.GetChild(index).gameObject);
			index--;
		}
	}
	/// <summary>
	/// The exclusive int upper bound keeps the index in 0..childCount-1 of the parent. A transform
	/// with no parent fails here.
	/// </summary>
	public static void SetAsRandomSibling(this Transform transform)
	{
		transform.SetSiblingIndex(UnityEngine.Random.Range(0, transform.parent.childCount));
	}
	/// <summary>
	/// Sets the layer on this object and, through recursion, on every descendant.
	/// </summary>
	public static void SetLayerAllChildren(this GameObject transform, int layer)
	{
		transform.layer = layer;
		foreach (Transform child in transform.transform)
		{
			Transform childTransform = child.GetComponent<Transform>();
			if (childTransform != null)
			{
				childTransform.gameObject.SetLayerAllChildren(layer);
			}
		}
	}
	/// <summary>
	/// Grows the local rect by addedDistance on every side. Unless local is set, it shifts the rect
	/// by the element's screen-space bottom-left. Width and height are then scaled by lossyScale,
	/// stretching from the min corner. Example: a 100x50 rect with addedDistance (10,10) becomes
	/// 120x70 before scaling.
	/// </summary>
	public static bool PointInRect(this RectTransform rect, Vector2 point, Vector2 addedDistance = default(Vector2), bool local = false)
	{
		Rect area = default(Rect);
		area.min = rect.rect.min - addedDistance;
		area.max = rect.rect.max + addedDistance;
		if (!local)
		{
			area.position += GetScreenRect(rect).position;
		}
		area.width *= rect.lossyScale.x;
		area.height *= rect.lossyScale.y;
		return area.Contains(point);
	}
	/// <summary>
	/// Picks one of four clamp helpers. Without a collider, the canvas alone decides between the
	/// plain and canvas forms. With a collider, offset falls back to Const.Offset before the same
	/// choice is made. Unity's bool test also treats a destroyed canvas or collider as absent.
	/// </summary>
	public static Vector2 ClampPositionIntoRect(this RectTransform rectT, Canvas limitCanvas, RectTransform limitRectT, in Vector2 position, RectOffset offset = null, Collider2D optionalCollider = null)
	{
		if (!optionalCollider)
		{
			if (!limitCanvas)
			{
				return rectT.RectangleClamp(limitRectT, position);
			}
			return rectT.CanvasRectangleClamp(limitCanvas, limitRectT, position);
		}
		else
		{
			if (offset == null)
			{
				offset = Const.Offset;
			}
			if (!limitCanvas)
			{
				return rectT.ColliderRectangleClamp(limitRectT, position, optionalCollider, offset);
			}
			return rectT.ColliderCanvasRectangleClamp(limitCanvas, limitRectT, position, optionalCollider, offset);
		}
	}
	public static bool IsOverlappingAnotherRectTransform(this RectTransform _rectTransform, RectTransform _otherRectTransform)
	{
		Rect screenRect = GetScreenRect(_rectTransform);
		Rect otherScreenRect = GetScreenRect(_otherRectTransform);
		// Each screen rect's position is already its bottom-left corner, so the screen rects are
		// tested as they are.
		return screenRect.Overlaps(otherScreenRect);
	}
	/// <summary>
	/// GetWorldCorners fills the corners clockwise from bottom-left, so indices 0 and 2 are
	/// opposite corners. Both are projected through RuntimeData.mainCamera, and the rect spans from
	/// one to the other in pixels.
	/// </summary>
	private static Rect GetScreenRect(RectTransform rectTransform)
	{
		Vector3[] corners = new Vector3[4];
		rectTransform.GetWorldCorners(corners);
		int cornerIndex = 0;
		int cornerIndex2 = 2;
		Vector3 bottomLeft = RuntimeData.mainCamera.WorldToScreenPoint(corners[cornerIndex]);
		Vector3 topRight = RuntimeData.mainCamera.WorldToScreenPoint(corners[cornerIndex2]);
		Rect screenRect = default(Rect);
		screenRect.position = bottomLeft;
		screenRect.size = topRight - bottomLeft;
		return screenRect;
	}
	/// <summary>
	/// Returns the world position of the pivot with z set to 0.
	/// </summary>
	public static Vector3 GetWorldSpaceCenter(this RectTransform _rectTransform)
	{
		return new Vector3(_rectTransform.position.x, _rectTransform.position.y, 0f);
	}
	/// <summary>
	/// In normalizedPosition, a y of 1 is the top of the content and 0 is the bottom.
	/// </summary>
	public static void ScrollToTop(this ScrollRect scrollRect)
	{
		scrollRect.normalizedPosition = new Vector2(0f, 1f);
	}
	public static void ScrollToBottom(this ScrollRect scrollRect)
	{
		scrollRect.normalizedPosition = new Vector2(0f, 0f);
	}
	/// <summary>
	/// Converts a top-based index into a bottom-based one by subtracting it from childCount, then
	/// defers to ScrollToElementReverse.
	/// </summary>
	public static void ScrollToElement(this ScrollRect scrollRect, int elementIndex, int childCount)
	{
		scrollRect.ScrollToElementReverse(childCount - elementIndex);
	}
	public static void ScrollToElement(this ScrollRect scrollRect, int elementIndex)
	{
		if (elementIndex > 0)
		{
			int childCount = scrollRect.content.childCount;
			scrollRect.ScrollToElement(elementIndex, childCount);
		}
		else
		{
			// Index 0 is the top.
			scrollRect.ScrollToTop();
		}
	}
	public static void ScrollToElementReverse(this ScrollRect scrollRect, int elementIndex, int childCount)
	{
		// Sets y to 1 - elementIndex/(childCount-1). Indices below 2 leave the position unchanged.
		// Example: childCount 11 and elementIndex 8 give a y of 0.2.
		if (elementIndex >= 2)
		{
			scrollRect.normalizedPosition = new Vector2(0f, 1f - 1f / (float)(childCount - 1) * (float)elementIndex);
		}
	}
	public static void ScrollToElementReverse(this ScrollRect scrollRect, int elementIndex)
	{
		if (elementIndex > 0)
		{
			int childCount = scrollRect.content.childCount;
			scrollRect.ScrollToElementReverse(elementIndex, childCount);
		}
		else
		{
			// Index 0 is the bottom.
			scrollRect.ScrollToBottom();
		}
	}
	/// <summary>
	/// Moves the element's bounds to the content's center x so that only vertical placement counts.
	/// The element must first intersect the viewport, and its center must then lie within the
	/// content bounds, heightened by padding.
	/// </summary>
	public static bool IsScrollChildVisible(this ScrollRect scrollRect, RectTransform element, float padding)
	{
		Bounds bounds = scrollRect.content.GetWorldSpaceBounds();
		Bounds worldSpaceBounds = element.GetWorldSpaceBounds();
		worldSpaceBounds.center = new Vector3(bounds.center.x, worldSpaceBounds.center.y, worldSpaceBounds.center.z);
		if (!scrollRect.viewport.GetWorldSpaceBounds().Intersects2D(worldSpaceBounds))
		{
			return false;
		}
		bounds.size = new Vector3(bounds.size.x, bounds.size.y + padding, bounds.size.z);
		return bounds.Contains2D(worldSpaceBounds.center);
	}
	/// <summary>
	/// Normalizing the unit-circle sample puts the point on a circle, not inside it. The circle is
	/// centered on the bounds center, and its radius is the smaller extent. Example: extents (2,1)
	/// give a point exactly 1 from the center.
	/// </summary>
	public static Vector2 GenerateRandomPointInBounds(this Collider2D collider)
	{
		Vector2 extents = collider.bounds.extents;
		float max = (extents.x < extents.y) ? extents.x : extents.y;
		Vector2 insideUnitCircle = UnityEngine.Random.insideUnitCircle;
		insideUnitCircle = insideUnitCircle.normalized * max;
		return collider.bounds.center + new Vector3(insideUnitCircle.x, insideUnitCircle.y, 0f);
	}
	/// <summary>
	/// Separating-axis test on x and y only, so z is ignored. It uses strict greater-than, so boxes
	/// whose edges only touch count as intersecting.
	/// </summary>
	public static bool Intersects2D(this Bounds bounds, Bounds other)
	{
		if (other.center.x - bounds.center.x > bounds.extents.x + other.extents.x)
		{
			return false;
		}
		if (bounds.center.x - other.center.x > bounds.extents.x + other.extents.x)
		{
			return false;
		}
		if (other.center.y - bounds.center.y > bounds.extents.y + other.extents.y)
		{
			return false;
		}
		if (bounds.center.y - other.center.y > bounds.extents.y + other.extents.y)
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// Inclusive on every edge, and z is ignored.
	/// </summary>
	public static bool Contains2D(this Bounds bounds, Vector2 position)
	{
		return position.x >= bounds.min.x && position.x <= bounds.max.x && position.y >= bounds.min.y && position.y <= bounds.max.y;
	}
	/// <summary>
	/// Draws both diagonals and the four edges of the x-y rectangle at z 0. With a duration of 0,
	/// the lines last one frame.
	/// </summary>
	public static void DrawLine(this Bounds bounds, Color color, float duration = 0f)
	{
		Vector3 start = new Vector3(bounds.center.x - bounds.extents.x, bounds.center.y + bounds.extents.y, 0f);
		Vector3 end = new Vector3(bounds.center.x + bounds.extents.x, bounds.center.y - bounds.extents.y, 0f);
		Debug.DrawLine(start, end, color, duration);
		Debug.DrawLine(new Vector3(bounds.center.x - bounds.extents.x, bounds.center.y - bounds.extents.y, 0f), new Vector3(bounds.center.x + bounds.extents.x, bounds.center.y + bounds.extents.y, 0f), color, duration);
		Vector3 bottomLeft = new Vector3(bounds.center.x - bounds.extents.x, bounds.center.y - bounds.extents.y, 0f);
		Debug.DrawLine(start, bottomLeft, color, duration);
		Debug.DrawLine(end, bottomLeft, color, duration);
		Vector3 topRight = new Vector3(bounds.center.x + bounds.extents.x, bounds.center.y + bounds.extents.y, 0f);
		Debug.DrawLine(start, topRight, color, duration);
		Debug.DrawLine(end, topRight, color, duration);
	}
	/// <summary>
	/// Unity's overloaded null check also skips objects that have been destroyed.
	/// </summary>
	public static void SetSafeActive(this GameObject gameObject, bool active)
	{
		if (gameObject != null)
		{
			gameObject.SetActive(active);
		}
	}
	/// <summary>
	/// True if any predicate is true, and always false when none are given. Predicates after the
	/// first true one are not called.
	/// </summary>
	public static Predicate<T> Or<T>(params Predicate<T>[] predicates)
	{
		return (T item) => Array.Exists<Predicate<T>>(predicates, (Predicate<T> predicate) => predicate(item));
	}
	/// <summary>
	/// True only if every predicate is true, stopping at the first false one. Always true when none
	/// are given.
	/// </summary>
	public static Predicate<T> And<T>(params Predicate<T>[] predicates)
	{
		return delegate(T item)
		{
			foreach (Predicate<T> predicate in predicates)
			{
				if (!predicate(item))
				{
					return false;
				}
			}
			return true;
		};
	}
	/// <summary>
	/// An empty toCheck makes IndexOf return 0, so it counts as contained.
	/// </summary>
	public static bool Contains(this string source, string toCheck, StringComparison comp)
	{
		return source.IndexOf(toCheck, comp) >= 0;
	}
	/// <summary>
	/// Uses the whole texture as the sprite area, with a centered pivot.
	/// </summary>
	public static Sprite ConvertToSprite(this Texture2D texture)
	{
		return Sprite.Create(texture, new Rect(0f, 0f, (float)texture.width, (float)texture.height), new Vector2(0.5f, 0.5f));
	}
}
