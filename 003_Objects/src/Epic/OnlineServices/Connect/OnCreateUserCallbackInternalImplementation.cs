/*
 * Turns a native create-user completion into a managed call: Delegate wraps EntryPoint once and
 * caches it, and EntryPoint converts the data and looks up the callback in one Helper step.
 */
using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnCreateUserCallbackInternalImplementation
	{
		private static OnCreateUserCallbackInternal s_Delegate;
		public static OnCreateUserCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnCreateUserCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}
		[MonoPInvokeCallback(typeof(OnCreateUserCallbackInternal))]
		public static void EntryPoint(ref CreateUserCallbackInfoInternal data)
		{
			OnCreateUserCallback callback;
			CreateUserCallbackInfo callbackInfo;
			// The callback runs only when this lookup succeeds.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
