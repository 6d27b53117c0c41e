using UnityEngine;

namespace Objects.PlayerRoles
{
    public abstract class GGDRole : MonoBehaviour
    {
    }
}
