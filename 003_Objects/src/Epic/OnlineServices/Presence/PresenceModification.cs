using System;

namespace Epic.OnlineServices.Presence
{
	/// <summary>
	/// A pending change to a user's presence, held by the native library.
	/// </summary>
	public sealed class PresenceModification : Handle
	{
		public PresenceModification()
		{
		}

		public PresenceModification(IntPtr innerHandle)
			: base(innerHandle)
		{
		}
	}
}
