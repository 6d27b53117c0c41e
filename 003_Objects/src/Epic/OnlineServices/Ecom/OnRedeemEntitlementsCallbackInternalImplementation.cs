/*
 * Delivers native entitlement-redemption results to managed code: native code gets Delegate, built
 * once on first access, and each call enters EntryPoint, which converts the data and calls the
 * user's callback.
 */
using System;

namespace Epic.OnlineServices.Ecom
{
	internal static class OnRedeemEntitlementsCallbackInternalImplementation
	{
		private static OnRedeemEntitlementsCallbackInternal s_Delegate;
		public static OnRedeemEntitlementsCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnRedeemEntitlementsCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		[AOT.MonoPInvokeCallback(typeof(OnRedeemEntitlementsCallbackInternal))]
		public static void EntryPoint(ref RedeemEntitlementsCallbackInfoInternal data)
		{
			OnRedeemEntitlementsCallback callback;
			RedeemEntitlementsCallbackInfo callbackInfo;
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				// The info is passed by reference, as the callback delegate's signature requires.
				callback(ref callbackInfo);
			}
		}
	}
}
