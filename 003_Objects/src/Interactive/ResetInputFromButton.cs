using UnityEngine;

namespace Interactive
{
    /// <summary>
    /// Names the player input map to use once this button is selected.
    /// </summary>
    public class ResetInputFromButton : MonoBehaviour
    {
        public string playerMapToUse;
    }
}
