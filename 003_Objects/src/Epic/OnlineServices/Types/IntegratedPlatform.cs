/*
 * Holds two static read-only Utf8String platform identifiers; instances of the class carry no
 * state.
 */
namespace Epic.OnlineServices.Types
{
    public sealed class IntegratedPlatform
    {
        public static readonly Utf8String IptSteam;

        public static readonly Utf8String IptUnknown;

        public IntegratedPlatform()
        {
        }

        static IntegratedPlatform()
        {
        }
    }
}
