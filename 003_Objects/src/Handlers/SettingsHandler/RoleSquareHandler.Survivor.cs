using UnityEngine;

namespace Handlers.SettingsHandler;

public partial class RoleSquareHandler
{
    /// <summary>The picture the tile shows for the survivors' role of a squad match.</summary>
    public Sprite SurvivorSprite;
}
