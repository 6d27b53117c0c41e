/*
 * Routes native update-session completions to managed code: Delegate builds the EntryPoint
 * delegate on first use and reuses it, and EntryPoint takes and removes the handler and converted
 * info, calling the handler only when the lookup succeeds.
 */
using System;

namespace Epic.OnlineServices.Sessions
{
	internal static class OnUpdateSessionCallbackInternalImplementation
	{
		private static OnUpdateSessionCallbackInternal s_Delegate;

		public static OnUpdateSessionCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = EntryPoint;
				}

				return s_Delegate;
			}
		}

		[MonoPInvokeCallback(typeof(OnUpdateSessionCallbackInternal))]
		public static void EntryPoint(ref UpdateSessionCallbackInfoInternal data)
		{
			OnUpdateSessionCallback callback;
			UpdateSessionCallbackInfo callbackInfo;
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
