namespace Managers.GameManagers
{
    public partial class MallEvents
    {
        /// <summary>The id of the event a player's move to another floor is sent with (within the mall's events).</summary>
        public const int MALL_CHANGE_LOCATION = (int)EMallEvent.PLAYER_LOCATIONS;
    }
}
