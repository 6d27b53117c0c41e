using System;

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
