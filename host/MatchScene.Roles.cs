using Handlers.GameHandlers.SpecialBehaviour;
using Managers;
using Managers.GameManagers;
using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// What the roles' abilities read in the match's scene: the gameplay manager (the esper's sight line, the stalker's
    /// spotlight), the theme (the cooldown buttons' colours), and the modes' own parts: Fowl Play's notes panel (FPGoose's
    /// notes button opens it).
    /// </summary>
    public static partial class MatchScene
    {
        static void BuildRoleParts(GameObject game)
        {
            game.AddComponent<GameplayManager>();
            game.AddComponent<Theme>();
        }

        static void BuildModeParts(GameModeManager manager, GameObject canvas)
        {
            if (manager is FowlPlayManager fowl)
                fowl.notesHandler = Parts(Child<FowlPlayNotesHandler>(canvas, "Fowl Play Notes"));
        }
    }
}
