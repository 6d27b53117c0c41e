namespace Epic.OnlineServices.UI
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// This callback is only fired when a game is using the version of the blockPlayer API that delegates handling the display of the block player UI flow to the game.
	/// This callback should result in opening a UI that allow the player to block the player with the SocialID returned, and the game should close its UI when they are complete.
	/// </summary>
	/// <param name="Data">
	/// A pointer to a <see cref="OnShowBlockPlayerCallbackInfoInternal" /> structure that contains information about the block player command.
	/// </param>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	internal delegate void OnShowBlockPlayerCallbackInternal(ref OnShowBlockPlayerCallbackInfoInternal Data);

	/// <summary>
	/// Routes native block-player requests to the registered OnShowBlockPlayerCallback.
	/// </summary>
	internal static class OnShowBlockPlayerCallbackInternalImplementation
	{
		private static OnShowBlockPlayerCallbackInternal s_Delegate;
		public static OnShowBlockPlayerCallbackInternal Delegate
		{
			get
			{
				OnShowBlockPlayerCallbackInternal newDelegate = EntryPoint;
				OnShowBlockPlayerCallbackInternal currentDelegate = s_Delegate;
				// The cached delegate is swapped only when target or method differ; the static
				// field keeps it alive for native calls.
				if (currentDelegate == null || currentDelegate.Target != newDelegate.Target || currentDelegate.Method != newDelegate.Method)
				{
					s_Delegate = newDelegate;
				}

				return s_Delegate;
			}
		}

		[MonoPInvokeCallback(typeof(OnShowBlockPlayerCallbackInternal))]
		public static void EntryPoint(ref OnShowBlockPlayerCallbackInfoInternal data)
		{
			OnShowBlockPlayerCallback callback;
			OnShowBlockPlayerCallbackInfo callbackInfo;
			// TryGetCallback leaves the handler registered, so every later block request reaches
			// it too.
			if (Helper.TryGetCallback(ref data, out callback, out callbackInfo))
			{
				callback(ref callbackInfo);
			}
		}
	}
}
