namespace Objects
{
    public partial class LoginBonusResponseBody
    {
        /// <summary>The currencies the bonus credited.</summary>
        public LoginBonusDeposit[] deposits => reward?.deposit;

        /// <summary>The daily rewards day the player is on after this bonus.</summary>
        public int dayAfter;
    }
}
