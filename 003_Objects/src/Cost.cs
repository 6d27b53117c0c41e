using System;

/// <summary>
/// A price: the currency it is paid in and how much.
/// </summary>
[Serializable]
public class Cost
{
	public string currency;

	public int amount;

	public Cost(string _currency, int _amount)
	{
		this.currency = _currency;
		this.amount = _amount;
	}

	public override string ToString() => this.amount.ToString();
}
