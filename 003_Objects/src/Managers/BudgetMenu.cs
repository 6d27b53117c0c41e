namespace Managers
{
    /// <summary>
    /// The budget menu's resource ids: what the ducks spend their budget on.
    /// </summary>
    public static class BudgetMenu
    {
        public const string BM_SABOTAGE_SEND = "bm_sabotage_send";
        public const string BM_SABOTAGE_SEND_CANCEL = "bm_sabotage_send_cancel";
    }
}
