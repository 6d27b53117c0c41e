/*
 * Routes the native completion of an offers query into managed code: native code is handed the
 * cached Delegate, which calls EntryPoint to convert the data and run the user's callback.
 */
using System;

namespace Epic.OnlineServices.Ecom
{
	internal static class OnQueryOffersCallbackInternalImplementation
	{
		private static OnQueryOffersCallbackInternal s_Delegate;
		public static OnQueryOffersCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnQueryOffersCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		[AOT.MonoPInvokeCallback(typeof(OnQueryOffersCallbackInternal))]
		public static void EntryPoint(ref QueryOffersCallbackInfoInternal data)
		{
			OnQueryOffersCallback callback;
			QueryOffersCallbackInfo callbackInfo;
			// The user's callback runs only when this returns true.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
