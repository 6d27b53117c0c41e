namespace Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers
{
    public partial class SabotageManager
    {
        /// <summary>The time left of the sabotage in the room (0 when it does not run there).</summary>
        public float GetTimer(string room, string sabotage) =>
            room != null && rooms.TryGetValue(room, out var sabotages) && sabotages.TryGetValue(sabotage, out SabotageTask task) ? task.duration : 0f;
    }
}
