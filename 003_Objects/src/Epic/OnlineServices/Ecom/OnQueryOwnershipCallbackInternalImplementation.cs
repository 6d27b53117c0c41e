/*
 * Handles the native completion of ownership queries: EntryPoint, reached through the single
 * cached Delegate, gets the managed OnQueryOwnershipCallback and its converted info from Helper,
 * then invokes the callback.
 */
using System;

namespace Epic.OnlineServices.Ecom
{
	internal static class OnQueryOwnershipCallbackInternalImplementation
	{
		private static OnQueryOwnershipCallbackInternal s_Delegate;
		public static OnQueryOwnershipCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnQueryOwnershipCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		/// <summary>
		/// MonoPInvokeCallback lets this static method be called back from native code under
		/// ahead-of-time compilation.
		/// </summary>
		[AOT.MonoPInvokeCallback(typeof(OnQueryOwnershipCallbackInternal))]
		public static void EntryPoint(ref QueryOwnershipCallbackInfoInternal data)
		{
			OnQueryOwnershipCallback callback;
			QueryOwnershipCallbackInfo callbackInfo;
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
