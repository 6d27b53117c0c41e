using System;
using System.Collections.Generic;

// Token: 0x020005DE RID: 1502
[global::System.Serializable]
public class PositionInfoArray
{
	// Token: 0x060023FA RID: 9210
	public PositionInfoArray(PositionInfo[] _array)
	{
	}

	// Token: 0x060023FB RID: 9211
	public PositionInfoArray(List<PositionInfo> _array)
	{
	}

	// Token: 0x060023FC RID: 9212
	public static object[] Encode(IList<PositionInfo> _data)
	{
		// This returns null even for an empty or null list.
		return null;
	}

	// Token: 0x060023FD RID: 9213
	public static PositionInfoArray Decode(object[] _data)
	{
		// This returns null rather than a wrapper with an empty array.
		return null;
	}

	// Token: 0x04002905 RID: 10501
	public PositionInfo[] array;
}
