using System.Text;

namespace Epic.OnlineServices
{
	/// <summary>
	/// A string as the native library takes it: UTF-8 bytes; converts to and from string.
	/// </summary>
	public sealed class Utf8String
	{
		public byte[] Bytes { get; }

		public Utf8String(string value)
		{
			Bytes = Encoding.UTF8.GetBytes(value);
		}

		public Utf8String(byte[] bytes)
		{
			Bytes = bytes;
		}

		public int Length => Bytes.Length;

		public override string ToString()
		{
			return Encoding.UTF8.GetString(Bytes);
		}

		public static implicit operator Utf8String(string value)
		{
			return value == null ? null : new Utf8String(value);
		}

		public static implicit operator string(Utf8String value)
		{
			return value?.ToString();
		}
	}
}
