/*
 * Uses the same pattern for ownership queries by sandbox IDs: Delegate creates one delegate over
 * EntryPoint on first access and caches it, and EntryPoint hands the raw result to Helper and
 * invokes the managed callback it gets back.
 */
using System;

namespace Epic.OnlineServices.Ecom
{
	internal static class OnQueryOwnershipBySandboxIdsCallbackInternalImplementation
	{
		private static OnQueryOwnershipBySandboxIdsCallbackInternal s_Delegate;
		public static OnQueryOwnershipBySandboxIdsCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					// Keeping the instance in a static field keeps it reachable while native code
					// may still call it.
					s_Delegate = new OnQueryOwnershipBySandboxIdsCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}

		[AOT.MonoPInvokeCallback(typeof(OnQueryOwnershipBySandboxIdsCallbackInternal))]
		public static void EntryPoint(ref QueryOwnershipBySandboxIdsCallbackInfoInternal data)
		{
			OnQueryOwnershipBySandboxIdsCallback callback;
			QueryOwnershipBySandboxIdsCallbackInfo callbackInfo;
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
