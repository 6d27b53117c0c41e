using UnityEngine;

namespace MelvoNo.Rails
{
    /// <summary>An object holding a set of rails, and the script that owns them.</summary>
    public interface IRailsHolder
    {
        Rails GetRails();

        MonoBehaviour GetScript();
    }
}
