using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The votes of a game; the main manager keeps and removes it.
    /// </summary>
    public class VotesManager : MonoBehaviour
    {
    }
}
