// Stand-in for Overwolf's game-events native library: no Overwolf client runs on this machine,
// so every call answers that it could not connect.
using System;

namespace OWGameEvents
{
    /// <summary>
    /// Initialize gives a zero handle and NotConnected, so a caller that waits for Success never
    /// reaches the later calls. OWGameEventsErrors carries no fields here, so an error says nothing
    /// about why a call failed.
    /// </summary>
    public static class OwGameEventsDllWrapper
    {
        public enum OWGameEventsRetVal
        {
            Success,
            NotConnected
        }

        public struct OWGameEventsErrors
        {
        }

        public static OWGameEventsRetVal Initialize(int appId, out IntPtr handle, out OWGameEventsErrors error)
        {
            handle = IntPtr.Zero;
            error = default;
            return OWGameEventsRetVal.NotConnected;
        }

        public static OWGameEventsRetVal SetGameInfo(IntPtr handle, string gameInfo, out OWGameEventsErrors error) => NotConnected(out error);
        public static OWGameEventsRetVal EnableEvents(IntPtr handle, out OWGameEventsErrors error) => NotConnected(out error);
        public static OWGameEventsRetVal SetInfo(IntPtr handle, string category, string key, string value, out OWGameEventsErrors error) => NotConnected(out error);
        public static OWGameEventsRetVal EventInfo(IntPtr handle, string name, string data, out OWGameEventsErrors error) => NotConnected(out error);
        public static OWGameEventsRetVal EventCall(IntPtr handle, string name, string data, out OWGameEventsErrors error) => NotConnected(out error);
        public static OWGameEventsRetVal Disconnect(IntPtr handle, out OWGameEventsErrors error) => NotConnected(out error);

        private static OWGameEventsRetVal NotConnected(out OWGameEventsErrors error)
        {
            error = default;
            return OWGameEventsRetVal.NotConnected;
        }
    }
}
