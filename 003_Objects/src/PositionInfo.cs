using System;

// Token: 0x020005DD RID: 1501
[global::System.Serializable]
public class PositionInfo
{
	// Token: 0x060023F6 RID: 9206
	public PositionInfo(string _userId, float _positionX, float _positionY)
	{
	}

	// Token: 0x060023F7 RID: 9207
	public static PositionInfo Empty()
	{
		// This returns null rather than a PositionInfo with zeroed fields.
		return null;
	}

	// Token: 0x060023F8 RID: 9208
	public static object[] Encode(PositionInfo _data)
	{
		// This returns null, so there is no defined order of elements for Decode to rely on.
		return null;
	}

	// Token: 0x060023F9 RID: 9209
	public static PositionInfo Decode(object[] _data)
	{
		// Whatever the input array holds, the result is null.
		return null;
	}

	// Token: 0x04002902 RID: 10498
	public string userId;

	// Token: 0x04002903 RID: 10499
	public float positionX;

	// Token: 0x04002904 RID: 10500
	public float positionY;
}
