/*
 * Passes native delete-device-ID completions on to the managed callback; Delegate is built on
 * first access and reused afterwards, so the same instance goes to native code.
 */
using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnDeleteDeviceIdCallbackInternalImplementation
	{
		private static OnDeleteDeviceIdCallbackInternal s_Delegate;
		public static OnDeleteDeviceIdCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnDeleteDeviceIdCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}
		[MonoPInvokeCallback(typeof(OnDeleteDeviceIdCallbackInternal))]
		public static void EntryPoint(ref DeleteDeviceIdCallbackInfoInternal data)
		{
			OnDeleteDeviceIdCallback callback;
			DeleteDeviceIdCallbackInfo callbackInfo;
			// Converts the info and finds the callback together; on failure the completion is
			// ignored.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
