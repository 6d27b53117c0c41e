using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>A round of the match's schedule; the round being played is Instance.</summary>
    public abstract class Round : MonoBehaviour
    {
        /// <summary>The round being played, or null between rounds.</summary>
        public static Round Instance { get; protected set; }

        /// <summary>The round starts: it becomes the round being played.</summary>
        public virtual void StartRound() => Instance = this;

        /// <summary>The round ends.</summary>
        public virtual void EndRound()
        {
            if (Instance == this)
                Instance = null;
        }

        protected virtual void OnDestroy() => EndRound();
    }
}
