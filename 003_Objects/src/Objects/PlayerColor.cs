/*
 * Maps player colour indices to a fixed palette of 29 opaque colours and back again. GetColor(int)
 * turns an index into a Color. GetColorId and the GetColor(Color32) overload turn a Color32 into
 * its palette index, and both return -1 when nothing matches. An entry's position is its index, so
 * reordering entries changes what every index refers to.
 */
using System.Linq;
using UnityEngine;

namespace Objects;

public static class PlayerColor
{
	/// <summary>
	/// An entry's position in this array is its colour id, and every entry has full alpha, so a
	/// Color32 with lower alpha matches none.
	/// </summary>
	private static readonly Color[] ColorList = new Color[29]
	{
		new Color32(242, 66, 50, byte.MaxValue),
		new Color32(117, 197, 221, byte.MaxValue),
		new Color32(217, 55, 78, byte.MaxValue),
		new Color32(88, 92, 213, byte.MaxValue),
		new Color32(61, 180, 75, byte.MaxValue),
		new Color32(127, 57, 180, byte.MaxValue),
		new Color32(255, 140, 0, byte.MaxValue),
		new Color32(255, 215, 25, byte.MaxValue),
		new Color32(237, 117, 196, byte.MaxValue),
		new Color32(161, 165, 173, byte.MaxValue),
		new Color32(170, 67, 96, byte.MaxValue),
		new Color32(49, 95, 226, byte.MaxValue),
		new Color32(155, 164, 53, byte.MaxValue),
		new Color32(89, 140, 169, byte.MaxValue),
		new Color32(193, 25, 39, byte.MaxValue),
		new Color32(93, 123, 191, byte.MaxValue),
		new Color32(187, 151, 244, byte.MaxValue),
		new Color32(44, 139, 79, byte.MaxValue),
		new Color32(110, 37, 172, byte.MaxValue),
		new Color32(239, 87, 25, byte.MaxValue),
		new Color32(251, 204, 150, byte.MaxValue),
		new Color32(155, 203, 161, byte.MaxValue),
		new Color32(110, 255, 0, byte.MaxValue),
		new Color32(56, 91, 227, byte.MaxValue),
		new Color32(160, 88, 132, byte.MaxValue),
		new Color32(156, 39, 174, byte.MaxValue),
		new Color32(170, 153, 184, byte.MaxValue),
		new Color32(238, 238, 238, byte.MaxValue),
		new Color32(95, 87, 102, byte.MaxValue)
	};

	/// <summary>
	/// GetColor(int) returns this for out-of-range indices, and it is the all-zero Color.
	/// </summary>
	private static readonly Color DefaultColor = default(Color);

	public static int GetColorListLength()
	{
		return ColorList.Length;
	}

	/// <summary>
	/// An out-of-range x, for example -1 or 29, gives DefaultColor instead of throwing.
	/// </summary>
	public static Color GetColor(int x)
	{
		Color defaultColor = DefaultColor;
		if (x >= 0)
		{
			Color[] colorList = ColorList;
			if (x < colorList.Length)
			{
				return colorList[x];
			}
		}
		return defaultColor;
	}

	/// <summary>
	/// Scans in order and returns the first matching index, so (117,197,221,255) gives 1.
	/// </summary>
	public static int GetColorId(Color32 _color)
	{
		Color[] colorList = ColorList;
		int result = 0;
		foreach (Color rhs in colorList)
		{
			if ((Color)_color == rhs)
			{
				return result;
			}
			result++;
		}
		return -1;
	}

	/// <summary>
	/// Gives the same index as GetColorId: matchIndex counts entries until the first match, and
	/// found stops the count, so (242,66,50,255) matches at once and returns 0.
	/// </summary>
	public static int GetColor(Color32 x)
	{
		int result = -1;
		if (!ColorList.Any((Color c) => c == (Color)x))
		{
			return result;
		}
		Color[] colorList = ColorList;
		if (colorList.Any((Color c) => c == (Color)x))
		{
			bool found = false;
			int matchIndex = 0;
			foreach (Color color in colorList)
			{
				if (color != (Color)x)
				{
					if (!found)
					{
						matchIndex++;
					}
				}
				else
				{
					found = true;
				}
			}
			return matchIndex;
		}
		return result;
	}
}
