/*
 * Bridges native memory-report notifications to managed code. Native code is given the cached
 * Delegate, whose EntryPoint converts the data and calls the registered managed handler, found
 * through TryGetCallback rather than the remove variant.
 */
namespace Epic.OnlineServices.UI
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Called when the EOS SDK has generated a new memory report
	/// </summary>
	/// <param name="Data">A <see cref="MemoryMonitorCallbackInfo" /> containing the report.</param>
	public delegate void OnMemoryMonitorCallback(ref MemoryMonitorCallbackInfo data);

	/// <summary>
	/// Cdecl matches the native side's calling convention for this function pointer.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnMemoryMonitorCallbackInternal(ref MemoryMonitorCallbackInfoInternal Data);

	internal static class OnMemoryMonitorCallbackInternalImplementation
	{
		/// <summary>
		/// The static field keeps the marshalled delegate referenced while native code may still
		/// invoke it.
		/// </summary>
		private static OnMemoryMonitorCallbackInternal s_Delegate;
		public static OnMemoryMonitorCallbackInternal Delegate
		{
			get
			{
				OnMemoryMonitorCallbackInternal newDelegate = EntryPoint;
				OnMemoryMonitorCallbackInternal currentDelegate = s_Delegate;
				// Stores EntryPoint on the first read or whenever the cached delegate's target or
				// method differs, and otherwise returns the existing instance.
				if (currentDelegate == null || currentDelegate.Target != newDelegate.Target || currentDelegate.Method != newDelegate.Method)
				{
					s_Delegate = newDelegate;
				}

				return s_Delegate;
			}
		}

		[MonoPInvokeCallback(typeof(OnMemoryMonitorCallbackInternal))]
		public static void EntryPoint(ref MemoryMonitorCallbackInfoInternal data)
		{
			OnMemoryMonitorCallback callback;
			MemoryMonitorCallbackInfo callbackInfo;
			// When the lookup fails, the report is ignored and no handler is called.
			if (Helper.TryGetCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
