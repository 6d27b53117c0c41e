/*
 * Tests two pieces of the Epic Online Services wrapper. First, how its static callback entry
 * points look up the managed delegate by the client-data pointer in a native header. Second, how
 * IdToken converts to its native form and back. Each fake header is reinterpreted as the internal
 * callback-info type, so no native library is loaded. The counts show that a completion delegate
 * is dropped after its first call, that a notification delegate stays registered, and that an
 * unknown pointer reaches no delegate at all.
 */
using System;
using System.Runtime.CompilerServices;
using Epic.OnlineServices;
using Epic.OnlineServices.Connect;
using Epic.OnlineServices.UI;
using Xunit;

namespace Tests.Epic
{
    using Helper = global::Epic.OnlineServices.Helper;

    public class WrapperTests
    {
        [Fact]
        public void CompletionsRunOnceNotificationsEveryTimeUnknownClientDataNever()
        {
            int completions = 0, reports = 0;
            // A completion-style callback. Once it has been dispatched, the registry no longer
            // finds it.
            Helper.AddCallback(out IntPtr completionData, "c", (OnHideFriendsCallback)((ref HideFriendsCallbackInfo info) => completions++));
            // A notification-style callback. Its client data must come back as "n" on every
            // report.
            Helper.AddCallback(out IntPtr notificationData, "n", (OnMemoryMonitorCallback)((ref MemoryMonitorCallbackInfo info) => { reports++; Assert.Equal("n", info.ClientData); }));
            var completion = new CompletionInfoHeader { ClientData = completionData };
            var notification = new NotificationInfoHeader { ClientData = notificationData };
            // This pointer matches no registered callback, so dispatching it must not throw and
            // must run nothing.
            var stray = new CompletionInfoHeader { ClientData = new IntPtr(-1) };

            // Both headers are dispatched twice. Completions stay at 1 and reports reach 2.
            for (int i = 0; i < 2; i++)
            {
                OnHideFriendsCallbackInternalImplementation.Delegate(ref Unsafe.As<CompletionInfoHeader, HideFriendsCallbackInfoInternal>(ref completion));
                OnMemoryMonitorCallbackInternalImplementation.Delegate(ref Unsafe.As<NotificationInfoHeader, MemoryMonitorCallbackInfoInternal>(ref notification));
            }
            OnHideFriendsCallbackInternalImplementation.Delegate(ref Unsafe.As<CompletionInfoHeader, HideFriendsCallbackInfoInternal>(ref stray));

            Assert.Equal(1, completions);
            Assert.Equal(2, reports);
        }

        [Fact]
        public void IdTokenRoundTripsThroughItsNativeFormUntilDisposed()
        {
            var token = new IdToken { ProductUserId = new ProductUserId(new IntPtr(9)), JsonWebToken = "eyJ.tökén✓.sig" };
            var native = default(IdTokenInternal);

            native.Set(ref token);
            native.Get(out IdToken back);
            // Dispose releases the native copies. A Get afterwards returns a token whose fields
            // are both null.
            native.Dispose();
            native.Get(out IdToken disposed);

            // The token contains non-ASCII characters, so this checks that the text survives the
            // round trip exactly.
            Assert.Equal("eyJ.tökén✓.sig", back.JsonWebToken.ToString());
            Assert.Equal(new IntPtr(9), back.ProductUserId.InnerHandle);
            Assert.Null(disposed.JsonWebToken);
            Assert.Null(disposed.ProductUserId);
        }
    }
}
