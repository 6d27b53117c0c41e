/*
 * Holds a public TextMeshPro token text and a currency image field.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class TokenFrameHandler : MonoBehaviour
{
	public void SetFrame(long value, Sprite sprite, int index)
	{
	}

	public TMP_Text currentTokenText;

	public Image currencySprite;
}
