/*
 * Serializable amount of one currency type, held as a long.
 */
using System;

[Serializable]
public class EndOfGameMaterials
{
	public EndOfGameMaterials(string name, long amount)
	{
	}

	public string currencyType;

	public long value;
}
