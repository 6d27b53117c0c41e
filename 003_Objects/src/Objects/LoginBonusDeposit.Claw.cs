namespace Objects
{
    /// <summary>The deposit as the claw machine's egg shows it: its currency's name and its amount as text.</summary>
    public partial class LoginBonusDeposit
    {
        public string currency => currencyType;

        public string amount => value.ToString();
    }
}
