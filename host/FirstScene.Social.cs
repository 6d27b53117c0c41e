using Managers;
using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The first scene's social parts: the room's chat manager (kept by the main manager, so it lives across the scenes)
    /// and the profanity handler, which loads the blocked words' lists and censors the chat while the player's settings
    /// say so.
    /// </summary>
    public static partial class FirstScene
    {
        static void BuildSocial(scr_MenuManager menus, MainManager manager)
        {
            manager.chatManager = Child<ChatManager>(manager.gameObject, "ChatManager");
            ProfanityHandler profanity = Root("ProfanityHandler").AddComponent<ProfanityHandler>();
            StartSettings.Apply(profanity);
        }
    }
}
