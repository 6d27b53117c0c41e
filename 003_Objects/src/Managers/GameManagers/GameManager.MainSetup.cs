using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The match's main setup: its task parents and the network entity cloned for it.</summary>
        public static GameMainSetup MainSetup { get; } = new GameMainSetup();

        /// <summary>Shows or hides the HUD.</summary>
        public static void ToggleHUD(bool visible)
        {
            HudUI hud = UIManager.Hud;
            if (hud != null && hud.HudGroup != null)
                hud.HudGroup.SetVisible(visible);
        }
    }

    /// <summary>The match's main setup: the parents of its tasks, and the network entity cloned for the match.</summary>
    public class GameMainSetup
    {
        /// <summary>The network entity cloned for the match (none when the scene is not cloned).</summary>
        public GameObject ClonedNetworkEntity { get; set; }

        /// <summary>The scene's task parents (objects tagged TaskParent) by name.</summary>
        public Dictionary<string, GameObject> TaskParents =>
            GameObject.FindGameObjectsWithTag("TaskParent").GroupBy(parent => parent.name).ToDictionary(g => g.Key, g => g.First());

        /// <summary>The cloned network entity goes, and the scene is no longer cloned.</summary>
        public void ClearClonedNetworkEntity()
        {
            if (ClonedNetworkEntity != null)
                Object.Destroy(ClonedNetworkEntity);
            ClonedNetworkEntity = null;
            Network.CurrentConnection.IsSceneCloned = false;
        }
    }
}
