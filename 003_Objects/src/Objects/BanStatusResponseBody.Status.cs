namespace Objects
{
    public partial class BanStatusResponseBody
    {
        /// <summary>The account's standing as the server words it ("ok", "banned", "need_further_verification").</summary>
        public string status;
    }
}
