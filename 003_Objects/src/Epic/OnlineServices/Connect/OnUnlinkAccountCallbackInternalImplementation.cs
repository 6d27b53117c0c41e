/*
 * Bridges native unlink-account completions to the managed callback; EntryPoint converts the
 * native info and invokes the callback returned by Helper.TryGetAndRemoveCallback.
 */
using System;

namespace Epic.OnlineServices.Connect
{
	internal static class OnUnlinkAccountCallbackInternalImplementation
	{
		/// <summary>
		/// Static field keeps the delegate reachable after it is handed out.
		/// </summary>
		private static OnUnlinkAccountCallbackInternal s_Delegate;
		public static OnUnlinkAccountCallbackInternal Delegate
		{
			get
			{
				if (s_Delegate == null)
				{
					s_Delegate = new OnUnlinkAccountCallbackInternal(EntryPoint);
				}
				return s_Delegate;
			}
		}
		[MonoPInvokeCallback(typeof(OnUnlinkAccountCallbackInternal))]
		public static void EntryPoint(ref UnlinkAccountCallbackInfoInternal data)
		{
			OnUnlinkAccountCallback callback;
			UnlinkAccountCallbackInfo callbackInfo;
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
