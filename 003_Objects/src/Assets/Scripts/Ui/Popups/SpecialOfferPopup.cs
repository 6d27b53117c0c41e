namespace Assets.Scripts.Ui.Popups
{
    /// <summary>The special offer popup's keys.</summary>
    public static class SpecialOfferPopup
    {
        /// <summary>The prefix of a special offer's stored keys (its content date is this, an underscore and the offer's name).</summary>
        public const string PrefKeySOPId = "SOP";
    }
}
