using UnityEngine;

namespace Data
{
    /// <summary>
    /// A back item's object; it goes back under its clip folder when taken off the pet.
    /// </summary>
    public class BackObject : MonoBehaviour
    {
        public Transform clipFolderTransform;
    }
}
