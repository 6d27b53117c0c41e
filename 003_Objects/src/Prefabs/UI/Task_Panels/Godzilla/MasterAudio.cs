namespace Prefabs.UI.Task_Panels.Godzilla
{
    /// <summary>The sound functions of the chore panels, each played by the AudioController.</summary>
    public static class MasterAudio
    {
        public enum FunctionType
        {
            StockShelfIo_TaskOccurrenceDeposits,
            StockShelfIo_TaskCorrectionWithdrawals
        }
    }
}
