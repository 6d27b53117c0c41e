/*
 * Bridges the native hide-friends completion to managed code. The native side calls EntryPoint
 * through the cached Delegate, and EntryPoint converts the result and invokes the managed callback
 * registered for that request.
 */
namespace Epic.OnlineServices.UI
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// This function is called when the operation to hide the friends overlay completes
	/// </summary>
	/// <param name="Data">A <see cref="HideFriendsCallbackInfo" /> containing the output information and result</param>
	public delegate void OnHideFriendsCallback(ref HideFriendsCallbackInfo data);

	/// <summary>
	/// Cdecl matches the native side's calling convention for this callback.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnHideFriendsCallbackInternal(ref HideFriendsCallbackInfoInternal Data);

	internal static class OnHideFriendsCallbackInternalImplementation
	{
		/// <summary>
		/// The static field keeps the marshalled delegate reachable while native code may still
		/// call it.
		/// </summary>
		private static OnHideFriendsCallbackInternal s_Delegate;
		public static OnHideFriendsCallbackInternal Delegate
		{
			get
			{
				OnHideFriendsCallbackInternal newDelegate = EntryPoint;
				OnHideFriendsCallbackInternal currentDelegate = s_Delegate;
				// Replaces the cached delegate only when it is missing or differs from EntryPoint
				// in target or method, so repeated reads return one instance.
				if (currentDelegate == null || currentDelegate.Target != newDelegate.Target || currentDelegate.Method != newDelegate.Method)
				{
					s_Delegate = newDelegate;
				}

				return s_Delegate;
			}
		}

		[MonoPInvokeCallback(typeof(OnHideFriendsCallbackInternal))]
		public static void EntryPoint(ref HideFriendsCallbackInfoInternal data)
		{
			OnHideFriendsCallback callback;
			HideFriendsCallbackInfo callbackInfo;
			// Here the lookup uses the remove variant, so the registration for this completion is
			// taken out as it is delivered. If the lookup fails, no callback runs.
			if (Helper.TryGetAndRemoveCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
