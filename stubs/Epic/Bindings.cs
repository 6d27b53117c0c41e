// Stand-in for the EOS native library (EOSSDK): the entry points that the C# wrapper calls, answering
// as the SDK does with no network. It reads the wrapper's options and fills its callback infos by their
// native layout, as the library does, so it is built into Assembly-CSharp (see the csproj).
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Epic.OnlineServices.UI;

namespace Epic.OnlineServices
{
	internal static class Bindings
	{
		/// <summary>
		/// Reads a pointer field of an options struct at its native offset.
		/// </summary>
		private static IntPtr ReadPointer<TOptions>(ref TOptions options, int offset) where TOptions : struct
		{
			return Unsafe.ReadUnaligned<IntPtr>(ref Unsafe.AddByteOffset(ref Unsafe.As<TOptions, byte>(ref options), offset));
		}

		/// <summary>
		/// The friends overlay needs a signed-in user, and signing in needs the network: the request
		/// completes at once with NoConnection, for the user it named.
		/// </summary>
		internal static void EOS_UI_HideFriends(IntPtr handle, ref HideFriendsOptionsInternal options, IntPtr clientData, OnHideFriendsCallbackInternal completionDelegate)
		{
			CompletionInfoHeader info = new CompletionInfoHeader { ResultCode = Result.NoConnection, ClientData = clientData, LocalUserId = ReadPointer(ref options, 8) };
			completionDelegate(ref Unsafe.As<CompletionInfoHeader, HideFriendsCallbackInfoInternal>(ref info));
		}

		/// <summary>
		/// Frees a file transfer's handle. With no network no transfer ever starts, so no handle was handed
		/// out and there is nothing to free.
		/// </summary>
		internal static void EOS_PlayerDataStorageFileTransferRequest_Release(IntPtr handle)
		{
		}
	}
}
