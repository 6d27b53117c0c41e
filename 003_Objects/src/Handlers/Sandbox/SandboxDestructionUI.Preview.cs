using UnityEngine;
using UnityEngine.UI;

namespace Handlers.Sandbox
{
    public partial class SandboxDestructionUI
    {
        /// <summary>The shared preview image of the building a button shows.</summary>
        [SerializeField]
        public Image buildingSprite;
    }
}
