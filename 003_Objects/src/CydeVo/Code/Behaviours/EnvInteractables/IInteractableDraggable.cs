using Handlers.GameHandlers.PlayerHandlers;

namespace CydeVo.Code.Behaviours.EnvInteractables
{
    /// <summary>Something in the world a trail can pick up and drag: the entity it belongs to.</summary>
    public interface IInteractableDraggable
    {
        PlayableEntity Entity { get; }
    }
}
