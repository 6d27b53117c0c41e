namespace Handlers.GameHandlers.PlayerHandlers
{
    public static partial class EntityHandler
    {
        /// <summary>
        /// Whether the entities are handled; the sandbox turns it off while it builds a cosmetic's
        /// preview model.
        /// </summary>
        public static bool EntityHandlerEnabled { get; private set; } = true;

        public static void SetEntityHandlerState(bool enabled) => EntityHandlerEnabled = enabled;
    }
}
