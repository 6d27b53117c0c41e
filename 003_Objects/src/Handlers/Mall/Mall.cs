using Managers.GameManagers;
using UnityEngine;

namespace Handlers.Mall
{
    /// <summary>The mall's map manager, found in the scene.</summary>
    public static class Mall
    {
        public static MallManager Instance => Object.FindObjectOfType<MallManager>();
    }
}
