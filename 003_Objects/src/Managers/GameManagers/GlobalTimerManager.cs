/*
 * An empty MonoBehaviour component with no fields or methods.
 */
using Assets.Scripts.Managers;
using TMPro;

using UnityEngine;

namespace Managers.GameManagers
{
    public class GlobalTimerManager : MonoBehaviour{}
}
