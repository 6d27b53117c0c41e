using UnityEngine;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>A scanner target's number; a card whose shown number equals it passes.</summary>
    public class CheckScannerNum : MonoBehaviour
    {
        public int targetNo;
    }
}
