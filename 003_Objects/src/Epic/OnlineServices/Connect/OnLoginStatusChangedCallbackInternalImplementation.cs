/*
 * Relays native login-status-changed notifications to the managed callback through a cached
 * delegate around EntryPoint, looked up with Helper.TryGetCallback, not the remove variant.
 */
using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnLoginStatusChangedCallbackInternalImplementation
	{
		private static OnLoginStatusChangedCallbackInternal s_Delegate;
		public static OnLoginStatusChangedCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnLoginStatusChangedCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}
		/// <summary>
		/// Marks EntryPoint as a callback native code may invoke; it calls the callback only when
		/// the lookup succeeds.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnLoginStatusChangedCallbackInternal))]
		public static void EntryPoint(ref LoginStatusChangedCallbackInfoInternal data)
		{
			OnLoginStatusChangedCallback callback;
			LoginStatusChangedCallbackInfo callbackInfo;
			if (Helper.TryGetCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
