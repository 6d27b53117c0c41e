/*
 * Draws sets of distinct random integers from [minInclusive, maxExclusive). When the range is
 * large, values are drawn and rejected if already taken. When the range is small, the whole range
 * is shuffled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class RandomExtension
{
	/// <summary>
	/// Redraws until an unseen value comes up. The count must not exceed the range size, or the
	/// loop never ends.
	/// </summary>
	public static int[] UniqueRandomSetForLargeRange(int numberOfUniqueNumbers, int minInclusive, int maxExclusive)
	{
		List<int> list = new List<int>();
		int value = 0;
		bool done = false;
		while (!done)
		{
			do
			{
				value = UnityEngine.Random.Range(minInclusive, maxExclusive);
			}
			while (list.Contains(value));
			list.Add(value);
			if (list.Count >= numberOfUniqueNumbers)
			{
				done = true;
			}
		}
		return list.ToArray();
	}
	/// <summary>
	/// Builds and shuffles every value in the range, then takes the first numberOfUniqueNumbers. It
	/// throws when more values are asked for than the range holds.
	/// </summary>
	public static int[] UniqueRandomSetForSmallRange(int numberOfUniqueNumbers, int minInclusive, int maxExclusive)
	{
		List<int> list = new List<int>();
		for (int i = minInclusive; i < maxExclusive; i++)
		{
			list.Add(i);
		}
		list.Shuffle<int>();
		int[] uniqueNumbers = new int[numberOfUniqueNumbers];
		if (numberOfUniqueNumbers > list.Count)
		{
			throw new Exception(string.Concat(new object[]
			{
				"いらねえよこんな数字 -> ",
				numberOfUniqueNumbers,
				" nonOverlappingCount is Bigger than upperNumber therefore, we can not generate nonOverlapping number [",
				numberOfUniqueNumbers,
				" > ",
				list.Count,
				"]"
			}));
		}
		for (int j = 0; j < numberOfUniqueNumbers; j++)
		{
			uniqueNumbers[j] = list[j];
		}
		return uniqueNumbers;
	}
}
