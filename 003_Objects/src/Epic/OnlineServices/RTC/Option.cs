namespace Epic.OnlineServices.RTC
{
	/// <summary>
	/// One of a room's options, as a key and its value.
	/// </summary>
	public struct Option
	{
		public Utf8String Key { get; set; }

		public Utf8String Value { get; set; }
	}
}
