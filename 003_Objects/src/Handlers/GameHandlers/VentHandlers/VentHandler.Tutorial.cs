namespace Handlers.GameHandlers.VentHandlers
{
    public partial class VentHandler
    {
        /// <summary>Whether the player may use the vent now.</summary>
        public bool interactable = true;
    }
}
