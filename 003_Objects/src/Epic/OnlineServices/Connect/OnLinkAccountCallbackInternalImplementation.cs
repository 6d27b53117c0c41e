/*
 * Connects native link-account completions to the managed callback by way of a lazily created,
 * cached delegate around EntryPoint.
 */
using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnLinkAccountCallbackInternalImplementation
	{
		private static OnLinkAccountCallbackInternal s_Delegate;
		public static OnLinkAccountCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnLinkAccountCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}
		[MonoPInvokeCallback(typeof(OnLinkAccountCallbackInternal))]
		public static void EntryPoint(ref LinkAccountCallbackInfoInternal data)
		{
			OnLinkAccountCallback callback;
			LinkAccountCallbackInfo callbackInfo;
			// Uses the remove variant, and the callback is invoked only when it returns true.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
