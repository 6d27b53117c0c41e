using System;
using System.IO;
using Newtonsoft.Json;
using Unity.Profiling;

// Token: 0x020005DC RID: 1500
public static class CustomPhotonObject
{
	// Token: 0x060023EC RID: 9196
	public static byte[] Serialize<T>(T obj)
	{
		// This returns null for every input, so the byte count is not available from the result.
		return null;
	}

	// Token: 0x060023ED RID: 9197
	public static byte[] SerializeArray<T>(T[] obj)
	{
		return null;
	}

	// Token: 0x060023EE RID: 9198
	public static T Deserialize<T>(byte[] data) where T : new()
	{
		// This returns default(T) rather than new T(). The new() constraint does not keep a
		// reference type from coming back null.
		return default(T);
	}

	// Token: 0x060023EF RID: 9199
	public static T[] DeserializeArray<T>(byte[] data) where T : new()
	{
		// This returns a null array, so a loop over the result throws unless the caller checks for
		// null first.
		return null;
	}

	// Token: 0x060023F0 RID: 9200
	public static T[] ReadObjectArray<T>(BinaryReader reader) where T : new()
	{
		// Nothing is read here, so the reader's position stays where it was.
		return null;
	}

	// Token: 0x060023F1 RID: 9201
	public static T ReadObject<T>(BinaryReader reader) where T : new()
	{
		return default(T);
	}

	// Token: 0x060023F2 RID: 9202
	private static object ReadValue(BinaryReader reader, Type type)
	{
		return null;
	}

	// Token: 0x060023F3 RID: 9203
	public static void WriteObjectArray<T>(BinaryWriter writer, T[] obj)
	{
	}

	// Token: 0x060023F4 RID: 9204
	public static void WriteObject<T>(BinaryWriter writer, T obj)
	{
	}

	// Token: 0x060023F5 RID: 9205
	private static void WriteValue(BinaryWriter writer, Type type, object value)
	{
	}
}
