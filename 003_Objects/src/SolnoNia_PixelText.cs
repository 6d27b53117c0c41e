/*
 * Inspector-set sprites for each of the ten letter values, and the images that display letters in
 * order.
 */
using UnityEngine;
using UnityEngine.UI;
using Utilities;

public partial class SolnoNia_PixelText : MonoBehaviour
{
	private enum PixelLetter
	{
		Letter_0,
		Letter_1,
		Letter_2,
		Letter_3,
		Letter_4,
		Letter_5,
		Letter_6,
		Letter_7,
		Letter_8,
		Letter_9,
		/// <summary>
		/// COUNT follows Letter_9 and counts the letters without being one.
		/// </summary>
		COUNT
	}

	[SerializeField]
	private SerializableDictionary<SolnoNia_PixelText.PixelLetter, Sprite> letters;

	[SerializeField]
	private Image[] orderedLetters;
}
