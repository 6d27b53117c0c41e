using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices
{
	/// <summary>
	/// An internal (native-layout) struct that is filled from its managed counterpart.
	/// </summary>
	internal interface ISettable<T>
	{
		void Set(ref T other);
	}

	/// <summary>
	/// An internal (native-layout) struct that converts back to its managed counterpart.
	/// </summary>
	internal interface IGettable<T>
	{
		void Get(out T other);
	}

	/// <summary>
	/// What the game's callbacks receive: the caller's client data and, for completions, the result.
	/// </summary>
	public interface ICallbackInfo
	{
		object GetClientData();

		Result? GetResultCode();
	}

	/// <summary>
	/// A callback info as the native library fills it; its client data pointer finds the callback.
	/// </summary>
	internal interface ICallbackInfoInternal
	{
		IntPtr ClientDataPointer { get; }
	}

	/// <summary>
	/// What the native library lays out first in a completion's info: result, client data, local user.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	internal struct CompletionInfoHeader
	{
		public Result ResultCode;

		public IntPtr ClientData;

		public IntPtr LocalUserId;

		public void Get<TUserId>(out Result resultCode, out object clientData, out TUserId localUserId) where TUserId : Handle
		{
			resultCode = ResultCode;
			Helper.Get(ClientData, out clientData);
			Helper.Get(LocalUserId, out localUserId);
		}
	}

	/// <summary>
	/// What the native library lays out first in a notification's info: client data, local user.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	internal struct NotificationInfoHeader
	{
		public IntPtr ClientData;

		public IntPtr LocalUserId;

		public void Get<TUserId>(out object clientData, out TUserId localUserId) where TUserId : Handle
		{
			Helper.Get(ClientData, out clientData);
			Helper.Get(LocalUserId, out localUserId);
		}
	}

	/// <summary>
	/// Marks the static entry points that native code calls back into (IL2CPP needs it).
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}
}
