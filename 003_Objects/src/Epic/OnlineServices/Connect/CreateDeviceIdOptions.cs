namespace Epic.OnlineServices.Connect
{
	/// <summary>
	/// <para>Structure containing information about the device</para>
	/// </summary>
	public struct CreateDeviceIdOptions
	{
		/// <summary>Name of the device model (e.g. iPad2,1), must not be null or empty</summary>
		public Utf8String DeviceModel { readonly get; set; }
	}
}
