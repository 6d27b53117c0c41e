/*
 * Wraps the native UI interface handle. The constants give the latest version of each call's
 * options. HideFriends converts its options, registers the client data and completion delegate
 * under a pointer, calls the native function, and then disposes the converted options.
 */
using System;

namespace Epic.OnlineServices.UI
{
	public sealed class UIInterface : Handle
	{
		public const int SetdisplaypreferenceApiLatest = 1;
		public const int SettogglefriendsbuttonApiLatest = 1;
		public const int SettogglefriendskeyApiLatest = 1;
		public const int ShowblockplayerApiLatest = 1;
		public const int ShowfriendsApiLatest = 1;
		public const int ShownativeprofileApiLatest = 1;
		public const int ShowreportplayerApiLatest = 1;
		public const int AddnotifydisplaysettingsupdatedApiLatest = 1;
		public const int AddnotifymemorymonitorApiLatest = 1;
		public const int GetfriendsexclusiveinputApiLatest = 1;
		public const int GetfriendsvisibleApiLatest = 1;
		public const int GettogglefriendsbuttonApiLatest = 1;
		public const int GettogglefriendskeyApiLatest = 1;
		public const int HidefriendsApiLatest = 1;
		public const int IssocialoverlaypausedApiLatest = 1;

		public UIInterface()
		{
		}

		public UIInterface(IntPtr innerHandle)
			: base(innerHandle)
		{
		}

		/// <summary>
		/// Hides the friends overlay of options.LocalUserId; completionDelegate gets clientData back
		/// with the result.
		/// </summary>
		public void HideFriends(ref HideFriendsOptions options, object clientData, OnHideFriendsCallback completionDelegate)
		{
			// The managed options are copied into their native layout before the call; the
			// caller's struct is only read.
			HideFriendsOptionsInternal optionsInternal = default(HideFriendsOptionsInternal);
			optionsInternal.Set(ref options);
			// Stores clientData and completionDelegate and yields the pointer that comes back as
			// the callback's client data.
			Helper.AddCallback(out IntPtr clientDataPointer, clientData, completionDelegate);
			// The static implementation delegate is passed, not completionDelegate; the user's
			// delegate is reached later through clientDataPointer.
			Bindings.EOS_UI_HideFriends(InnerHandle, ref optionsInternal, clientDataPointer, OnHideFriendsCallbackInternalImplementation.Delegate);
			// Disposed only after the native call has returned, so the converted options stay
			// valid for the whole call.
			optionsInternal.Dispose();
		}
	}
}
