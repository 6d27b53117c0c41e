using System;

namespace Epic.OnlineServices
{
	/// <summary>
	/// A native object as the wrapper sees it: the pointer the native library handed out, or none.
	/// </summary>
	public class Handle
	{
		public IntPtr InnerHandle { get; internal set; }

		public Handle()
		{
		}

		public Handle(IntPtr innerHandle)
		{
			InnerHandle = innerHandle;
		}
	}

	/// <summary>
	/// A user's id for the game's own services (Connect).
	/// </summary>
	public sealed class ProductUserId : Handle
	{
		public ProductUserId()
		{
		}

		public ProductUserId(IntPtr innerHandle)
			: base(innerHandle)
		{
		}
	}

	/// <summary>
	/// A user's Epic account id (Friends, Presence, UI, Ecom).
	/// </summary>
	public sealed class EpicAccountId : Handle
	{
		public EpicAccountId()
		{
		}

		public EpicAccountId(IntPtr innerHandle)
			: base(innerHandle)
		{
		}
	}

	/// <summary>
	/// Handed back by a login that found no user, to pass on to CreateUser or LinkAccount.
	/// </summary>
	public sealed class ContinuanceToken : Handle
	{
		public ContinuanceToken()
		{
		}

		public ContinuanceToken(IntPtr innerHandle)
			: base(innerHandle)
		{
		}
	}
}
