/*
 * Empty MonoBehaviour with no fields or methods, usable only as a component type.
 */
using UnityEngine;

namespace Objects
{
    public class GlobalVariablesHandler : MonoBehaviour
    {
    }
}
