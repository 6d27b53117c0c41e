/*
 * Forwards native create-device-ID completions to the managed callback, using
 * Helper.TryGetAndRemoveCallback rather than the TryGetCallback used by the notification entry
 * points.
 */
using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnCreateDeviceIdCallbackInternalImplementation
	{
		private static OnCreateDeviceIdCallbackInternal s_Delegate;
		public static OnCreateDeviceIdCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnCreateDeviceIdCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}
		/// <summary>
		/// Static entry native code calls into; if the lookup fails, nothing is invoked.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnCreateDeviceIdCallbackInternal))]
		public static void EntryPoint(ref CreateDeviceIdCallbackInfoInternal data)
		{
			OnCreateDeviceIdCallback callback;
			CreateDeviceIdCallbackInfo callbackInfo;
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
