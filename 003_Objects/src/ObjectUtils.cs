using System.Collections.Generic;
using ExitGames.Client.Photon;
using Unity.Profiling;

// Token: 0x020005D7 RID: 1495
public static class ObjectUtils
{
	// Token: 0x060023DF RID: 9183
	public static T DeepClone<T>(this T a)
	{
		// The default of T comes back for any input: null for reference types, zero or false for
		// value types. Callers must not assume they get a copy.
		return default(T);
	}

	// Token: 0x060023E0 RID: 9184
	public static byte[] ToByteArray(this object obj)
	{
		// This returns null for every object, including null itself, so any length or indexing on
		// the result needs a null check first.
		return null;
	}

	// Token: 0x060023E1 RID: 9185
	public static object FromByteArray(this byte[] byteArray)
	{
		return null;
	}

	// Token: 0x060023E2 RID: 9186
	public static TEnumArray[] ToEnumArray<TEnumArray>(this object _toDeserialize)
	{
		// This returns a null array rather than an empty one.
		return null;
	}

	// Token: 0x060023E3 RID: 9187
	public static string ToSerializedString<TEnumArray>(this IEnumerable<TEnumArray> _toSerialize)
	{
		return null;
	}
}
