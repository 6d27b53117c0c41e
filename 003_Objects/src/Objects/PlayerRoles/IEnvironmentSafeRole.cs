namespace Objects.PlayerRoles
{
    /// <summary>
    /// A role the map's dangers (floods, falls...) can move to a safe place instead of killing.
    /// </summary>
    public interface IEnvironmentSafeRole
    {
        bool IsSafe();

        /// <summary>Moves the holder to the safe place of that index; false when it isn't safe.</summary>
        bool MoveToSafeLocation(int index);

        /// <summary>Moves the holder to the nearest safe place; false when there is none.</summary>
        bool MoveToClosestSafeLocation();

        void PlaySoundEffect();
    }
}
