using Managers;
using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The first scene's social parts, on the main manager (so they live across the scenes): the room's chat manager and
    /// the profanity handler, which loads the blocked words' lists and censors the chat while the player's settings say so.
    /// </summary>
    public static partial class FirstScene
    {
        static void BuildSocial(scr_MenuManager menus, MainManager manager)
        {
            manager.chatManager = Child<ChatManager>(manager.gameObject, "ChatManager");
            ProfanityHandler profanity = Child<ProfanityHandler>(manager.gameObject, "ProfanityHandler");
            StartSettings.Apply(profanity);
        }
    }
}
