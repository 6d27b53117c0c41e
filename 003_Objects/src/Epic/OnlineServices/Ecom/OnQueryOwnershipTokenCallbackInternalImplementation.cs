/*
 * Completes ownership-token queries coming from native code: it gets the managed
 * OnQueryOwnershipTokenCallback through Helper and invokes it with the converted
 * QueryOwnershipTokenCallbackInfo.
 */
using System;

namespace Epic.OnlineServices.Ecom
{
	internal static class OnQueryOwnershipTokenCallbackInternalImplementation
	{
		private static OnQueryOwnershipTokenCallbackInternal s_Delegate;
		public static OnQueryOwnershipTokenCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnQueryOwnershipTokenCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		[AOT.MonoPInvokeCallback(typeof(OnQueryOwnershipTokenCallbackInternal))]
		public static void EntryPoint(ref QueryOwnershipTokenCallbackInfoInternal data)
		{
			OnQueryOwnershipTokenCallback callback;
			QueryOwnershipTokenCallbackInfo callbackInfo;
			// When the helper returns false, no callback runs and the notification is dropped
			// without error.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
