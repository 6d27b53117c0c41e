namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>An entity seen in first person: whether its pet's shield protects it.</summary>
    public partial class FirstPersonEntity : AIEntity
    {
        public bool IsPetShieldActive;
    }
}
