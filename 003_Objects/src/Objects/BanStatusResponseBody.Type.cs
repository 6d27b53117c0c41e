/*
 * Adds the ban's type to the ban status response body as an enum field.
 */
namespace Objects
{
    public partial class BanStatusResponseBody
    {
        /// <summary>
        /// What the ban was put on.
        /// </summary>
        public enum BanType
        {
            /// <summary>
            /// UNKNOWN is the first member, so it has the value zero and a field that is never set
            /// reads as UNKNOWN.
            /// </summary>
            UNKNOWN,
            PLAYFABID,
            PLAYFABID_TEMPORARY,
            IPADDRESS,
            IPADDRESS_TEMPORARY,
            INVOKEDE2EBAN,
            INVOKEDE2EBAN_TEMPORARY,
            DEVICEID,
            DEVICEID_TEMPORARY,
            ANDROIDADVERTISING,
            ANDROIDADVERTISING_TEMPORARY,
            IOSADVERTISING,
            IOSADVERTISING_TEMPORARY,
            BYO_MOD
        }

        /// <summary>
        /// The members' declared order fixes their numbers, so reordering them changes what stored
        /// values mean.
        /// </summary>
        public BanType banType;
    }
}
