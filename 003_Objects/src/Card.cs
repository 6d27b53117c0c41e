/*
 * Serializable card data holding a type taken from CardType and a colour, both stored as plain
 * ints.
 */
using System;
using System.Reflection;

[Serializable]
[Obfuscation(Exclude = true)]
public partial class Card
{
	public enum CardType
	{
		Default,
		Blank,
		Wild,
		Character,
		Tool,
		Joker
	}

	[Obfuscation(Exclude = true)]
	public int type;

	[Obfuscation(Exclude = true)]
	public int color;
}
