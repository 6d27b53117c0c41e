/*
 * Bridges native display-settings notifications to managed code. Native code is handed the cached
 * Delegate, whose EntryPoint converts the native data and runs the matching managed callback. The
 * lookup uses TryGetCallback rather than the remove variant used for hide-friends completion.
 */
namespace Epic.OnlineServices.UI
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// This function is called when the visibility or the exclusive input state of the social overlay changes
	/// </summary>
	/// <param name="Data">A <see cref="OnDisplaySettingsUpdatedCallbackInfo" /> containing the output information and result</param>
	public delegate void OnDisplaySettingsUpdatedCallback(ref OnDisplaySettingsUpdatedCallbackInfo data);

	/// <summary>
	/// Cdecl matches the calling convention the native side uses for this function pointer.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnDisplaySettingsUpdatedCallbackInternal(ref OnDisplaySettingsUpdatedCallbackInfoInternal Data);

	internal static class OnDisplaySettingsUpdatedCallbackInternalImplementation
	{
		/// <summary>
		/// Holds the marshalled delegate in a static field, so a live reference exists while native
		/// code may still call it.
		/// </summary>
		private static OnDisplaySettingsUpdatedCallbackInternal s_Delegate;
		public static OnDisplaySettingsUpdatedCallbackInternal Delegate
		{
			get
			{
				OnDisplaySettingsUpdatedCallbackInternal newDelegate = EntryPoint;
				OnDisplaySettingsUpdatedCallbackInternal currentDelegate = s_Delegate;
				// Reuses the stored delegate while it has the same target and method as
				// EntryPoint; otherwise it is replaced. EntryPoint is static, so after the first
				// call the same instance is returned.
				if (currentDelegate == null || currentDelegate.Target != newDelegate.Target || currentDelegate.Method != newDelegate.Method)
				{
					s_Delegate = newDelegate;
				}

				return s_Delegate;
			}
		}

		/// <summary>
		/// Marks this static method as callable from native code in ahead-of-time compiled Mono
		/// builds.
		/// </summary>
		[MonoPInvokeCallback(typeof(OnDisplaySettingsUpdatedCallbackInternal))]
		public static void EntryPoint(ref OnDisplaySettingsUpdatedCallbackInfoInternal data)
		{
			OnDisplaySettingsUpdatedCallback callback;
			OnDisplaySettingsUpdatedCallbackInfo callbackInfo;
			// If no managed callback is found, nothing is invoked and the notification is dropped.
			if (Helper.TryGetCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
