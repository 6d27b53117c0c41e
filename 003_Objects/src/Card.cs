using System;
using System.Reflection;

[Serializable]
[Obfuscation(Exclude = true)]
public class Card
{
	/// <summary>
	/// Cards of type Blank cannot be picked for an action in CanSelectActionCard.
	/// </summary>
	public enum CardType
	{
		Default,
		Blank,
		Wild
	}

	[Obfuscation(Exclude = true)]
	public int type;

	[Obfuscation(Exclude = true)]
	public int color;
}
