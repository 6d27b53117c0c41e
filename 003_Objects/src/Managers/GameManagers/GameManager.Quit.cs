using UnityEngine;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>Closes the game.</summary>
        public void Quit() => Application.Quit();
    }
}
