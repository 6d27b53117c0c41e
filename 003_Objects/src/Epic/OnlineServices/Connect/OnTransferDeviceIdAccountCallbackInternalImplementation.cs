/*
 * Forwards native transfer-device-ID-account completions to the managed callback, with Delegate
 * lazily wrapping EntryPoint once and handing the same instance out afterwards.
 */
using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnTransferDeviceIdAccountCallbackInternalImplementation
	{
		private static OnTransferDeviceIdAccountCallbackInternal s_Delegate;
		public static OnTransferDeviceIdAccountCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnTransferDeviceIdAccountCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}
		[MonoPInvokeCallback(typeof(OnTransferDeviceIdAccountCallbackInternal))]
		public static void EntryPoint(ref TransferDeviceIdAccountCallbackInfoInternal data)
		{
			OnTransferDeviceIdAccountCallback callback;
			TransferDeviceIdAccountCallbackInfo callbackInfo;
			// Uses the remove variant of the lookup; when it fails, no managed callback is called.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
