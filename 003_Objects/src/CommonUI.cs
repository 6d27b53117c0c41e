using System;
using TMPro;
using UnityEngine;

/// <summary>Helpers of the UI's shared texts.</summary>
public static class CommonUI
{
	/// <summary>
	/// Writes the text with its page ("text 2/3"), in the colour, font and size given (the size
	/// scaled, the width kept under the maximum), then tells the caller. The page shown counts from
	/// the first page by the step; the index groups are the panel's (how its pages are grouped).
	/// </summary>
	public static void UpdateTextWithPageRanges(TMP_Text text, string content, Action onUpdated, Color color, TMP_FontAsset font, float fontScale,
		float maxWidth, int fontSize, int currentPage, int firstPage, int pageStep, int pageCount, int[] indexGroups)
	{
		if (text == null)
			return;
		int page = firstPage + (currentPage - firstPage) * Math.Max(1, pageStep);
		text.text = $"{content} {page}/{pageCount}";
		text.color = color;
		if (font != null)
			text.font = font;
		text.fontSize = fontSize * fontScale;
		RectTransform rect = text.rectTransform;
		if (rect != null && rect.sizeDelta.x > maxWidth)
			rect.sizeDelta = new Vector2(maxWidth, rect.sizeDelta.y);
		onUpdated?.Invoke();
	}
}
