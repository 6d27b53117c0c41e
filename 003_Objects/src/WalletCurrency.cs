/*
 * Serializable settings for one currency type: threshold, rate limit, real-world flag, interval
 * values.
 */
using System;

[Serializable]
public partial class WalletCurrency
{
	public string currencyType;
	public int threshold;
	public long rateLimitInMilliseconds;
	public bool isRealWorldValue;
	public long intervalTime;
	public int intervalMax;
}
