/*
 * Carries native external-account-mapping query completions into managed code: Delegate caches one
 * wrapper around EntryPoint, and EntryPoint converts the native info and calls the callback found
 * through Helper.TryGetAndRemoveCallback.
 */
using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnQueryExternalAccountMappingsCallbackInternalImplementation
	{
		private static OnQueryExternalAccountMappingsCallbackInternal s_Delegate;
		public static OnQueryExternalAccountMappingsCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnQueryExternalAccountMappingsCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}
		/// <summary>
		/// Lets native code call this static method; a failed lookup means no call.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnQueryExternalAccountMappingsCallbackInternal))]
		public static void EntryPoint(ref QueryExternalAccountMappingsCallbackInfoInternal data)
		{
			OnQueryExternalAccountMappingsCallback callback;
			QueryExternalAccountMappingsCallbackInfo callbackInfo;
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
