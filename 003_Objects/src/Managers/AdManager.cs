/*
 * An empty Unity component that declares no fields or behaviour.
 */
using UnityEngine;

namespace Managers
{
    public class AdManager : MonoBehaviour
    {
    }
}
