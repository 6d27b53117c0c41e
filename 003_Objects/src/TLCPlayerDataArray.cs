using System;

// Token: 0x020005F4 RID: 1524
[Serializable]
public class TLCPlayerDataArray
{
	// Token: 0x0600241D RID: 9245 RVA: 0x00604D10 File Offset: 0x00603910
	public TLCPlayerDataArray(TLCPlayerData[] _array)
	{
		this.array = _array;
	}

	// Token: 0x0600241E RID: 9246 RVA: 0x00757440 File Offset: 0x00756040
	public static object[] Encode(TLCPlayerDataArray _data)
	{
		// Each element becomes its own nested object[], so the result is an array of arrays. A
		// null array or null element throws.
		object[] encoded = new object[_data.array.Length];
		for (int i = 0; i < _data.array.Length; i++)
		{
			encoded[i] = TLCPlayerData.Encode(_data.array[i]);
		}
		return encoded;
	}

	// Token: 0x0600241F RID: 9247 RVA: 0x007572C0 File Offset: 0x00755EC0
	public static TLCPlayerDataArray Decode(object[] _data)
	{
		// Every entry must itself be an object[] produced by TLCPlayerData.Encode, or the cast
		// throws. An empty input yields an empty array.
		TLCPlayerData[] players = new TLCPlayerData[_data.Length];
		for (int i = 0; i < _data.Length; i++)
		{
			players[i] = TLCPlayerData.Decode((object[])_data[i]);
		}
		return new TLCPlayerDataArray(players);
	}

	// Token: 0x040029FB RID: 10747
	public TLCPlayerData[] array;
}
