using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// The events module that MotherGooseManager holds; the map sends no event of its own yet.
    /// </summary>
    public class MotherGooseEvents : MonoBehaviour
    {
    }
}
