using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers
{
    public partial class LevelManager
    {
        /// <summary>The players' objects in the level.</summary>
        public List<GameObject> IcarusPlayerInstances => FindObjectsOfType<PlayableEntity>().Select(p => p.gameObject).ToList();
    }
}
