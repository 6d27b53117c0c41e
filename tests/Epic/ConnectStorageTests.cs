/*
 * Drives the native-callback side of the Epic Online Services C# wrapper without the native
 * library. Each test lays out a struct shaped like the native callback data and reinterprets it as
 * the wrapper's internal type with Unsafe.As. It then calls the static delegate that native code
 * would invoke. Helper.AddCallback registers a managed delegate and returns the client-data
 * pointer the native header must carry; that pointer is how the delegate finds the managed
 * callback. One test follows a failed login's continuance token into CreateUserOptions, and the
 * other checks how write-file chunks are clipped to the native buffer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Epic.OnlineServices;
using Epic.OnlineServices.Connect;
using Epic.OnlineServices.PlayerDataStorage;
using Xunit;

namespace Tests.Epic
{
    using Helper = global::Epic.OnlineServices.Helper;

    public class ConnectStorageTests
    {
        /// <summary>A login's completion as the native library lays it out: the header, then the continuance token.</summary>
        struct NativeLogin
        {
            /// <summary>
            /// The field order and types must match LoginCallbackInfoInternal byte for byte,
            /// because the struct is reinterpreted in place rather than converted.
            /// </summary>
            public CompletionInfoHeader Header;
            public IntPtr ContinuanceToken;
        }

        /// <summary>A write-data request as the native library lays it out: the header, the file's name, the buffer's room.</summary>
        struct NativeWriteData
        {
            /// <summary>
            /// The layout must match WriteFileDataCallbackInfoInternal. The buffer length is what
            /// the wrapper clips each chunk to.
            /// </summary>
            public NotificationInfoHeader Header;
            public IntPtr Filename;
            public uint DataBufferLengthBytes;
        }

        [Fact]
        public void LoginThatFindsNoUserHandsItsContinuanceTokenOnToCreateUser()
        {
            LoginCallbackInfo answer = default;
            // AddCallback stores the delegate under a new client-data pointer and keeps "login" as
            // the client data that GetClientData returns later.
            Helper.AddCallback(out IntPtr clientData, "login", (OnLoginCallback)((ref LoginCallbackInfo info) => answer = info));
            // The 77 is only a marker pointer; the test checks that it arrives unchanged in the
            // create-user options.
            var native = new NativeLogin { Header = new CompletionInfoHeader { ResultCode = Result.InvalidUser, ClientData = clientData }, ContinuanceToken = new IntPtr(77) };

            // This invokes the managed entry point that native code would call, with the fake
            // struct viewed as the wrapper's internal type.
            OnLoginCallbackInternalImplementation.Delegate(ref Unsafe.As<NativeLogin, LoginCallbackInfoInternal>(ref native));
            var options = new CreateUserOptions { ContinuanceToken = answer.ContinuanceToken };
            var create = default(CreateUserOptionsInternal);
            // Set copies the managed options into their native form, including the continuance
            // token handle.
            create.Set(ref options);

            Assert.Equal("login", answer.GetClientData());
            Assert.Equal(Result.InvalidUser, answer.GetResultCode());
            Assert.Null(answer.LocalUserId);
            // The test reads the pointer-sized field at byte offset 8 of the native options and
            // expects to find the same marker token there.
            Assert.Equal(new IntPtr(77), Unsafe.ReadUnaligned<IntPtr>(ref Unsafe.AddByteOffset(ref Unsafe.As<CreateUserOptionsInternal, byte>(ref create), 8)));
        }

        [Fact]
        public void WrittenChunkIsClippedToTheNativeBufferAndAStrayRequestWritesNothing()
        {
            // The registered callback offers five bytes, 1 through 5, taken from index 1 of a
            // six-byte array. It reports the request as complete.
            Helper.AddCallback(out IntPtr clientData, null, (OnWriteFileDataCallback)((ref WriteFileDataCallbackInfo info, out ArraySegment<byte> data) =>
            {
                data = new ArraySegment<byte>(new byte[] { 9, 1, 2, 3, 4, 5 }, 1, 5);
                return WriteResult.CompleteRequest;
            }));
            // The native buffer has 8 bytes but the request says only 3 may be written, so any
            // clipping shows up in what lands here.
            IntPtr buffer = Marshal.AllocHGlobal(8);
            try
            {
                var native = new NativeWriteData { Header = new NotificationInfoHeader { ClientData = clientData }, DataBufferLengthBytes = 3 };
                // This client-data pointer was never registered, so no managed callback exists for
                // it.
                var stray = new NativeWriteData { Header = new NotificationInfoHeader { ClientData = new IntPtr(-1) }, DataBufferLengthBytes = 3 };

                // With room for 3 bytes, only 1, 2 and 3 are copied, so written is 3 and the
                // complete result passes through.
                WriteResult result = OnWriteFileDataCallbackInternalImplementation.Delegate(ref Unsafe.As<NativeWriteData, WriteFileDataCallbackInfoInternal>(ref native), buffer, out uint written);
                // For the stray request nothing is copied and strayWritten is 0.
                OnWriteFileDataCallbackInternalImplementation.Delegate(ref Unsafe.As<NativeWriteData, WriteFileDataCallbackInfoInternal>(ref stray), buffer, out uint strayWritten);

                var copied = new byte[3];
                Marshal.Copy(buffer, copied, 0, 3);
                Assert.Equal(WriteResult.CompleteRequest, result);
                Assert.Equal(3u, written);
                Assert.Equal(new byte[] { 1, 2, 3 }, copied);
                Assert.Equal(0u, strayWritten);
            }
            finally
            {
                // The buffer came from AllocHGlobal, so it must be freed with FreeHGlobal.
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
