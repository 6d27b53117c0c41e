using Handlers.GameHandlers;

namespace Global.RoundSchedule.Rounds
{
    /// <summary>A round in which the players collect pickups: the local player's count, and the round's total.</summary>
    public class PickupRound : Round
    {
        /// <summary>The pickup round being played, or null.</summary>
        public new static PickupRound Instance => Round.Instance as PickupRound;

        private int pickupsCollectedByPlayer;

        /// <summary>The pickups the whole round has collected (players and bots).</summary>
        public int TotalCollected { get; private set; }

        /// <summary>The pickups the local player has collected.</summary>
        public int PickedUpPickups() => pickupsCollectedByPlayer;

        public void SetPickupsCollectedByPlayer(int count) => pickupsCollectedByPlayer = count;

        /// <summary>A pickup was collected in the round.</summary>
        public void CollectPickup() => TotalCollected++;
    }
}
