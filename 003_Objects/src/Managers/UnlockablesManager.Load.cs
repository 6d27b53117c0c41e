using System.Collections;
using System.Threading.Tasks;
using Handlers;
using Objects;
using UnityEngine;

namespace Managers
{
    public partial class UnlockablesManager
    {
        /// <summary>The player's unlockables as the backend keeps them: what they own and what they have equipped.</summary>
        public class PlayerUnlockables
        {
            public OwnedUnlockables unlockables;
            public EquippedUnlockables data;
        }

        /// <summary>
        /// Loads the player's unlockables once the start-up has signed in; the main manager's start-up waits on
        /// them ("Loading Unlockables Data") and goes on once they are loaded.
        /// </summary>
        private IEnumerator Start()
        {
            yield return new WaitUntil(() => VerificationHandler.I.isSignedIn);
            yield return LoadUnlockables();
        }

        /// <summary>Loads the player's unlockables from the backend (what they own and have equipped).</summary>
        public IEnumerator LoadUnlockables()
        {
            Task<RequestResponse<PlayerUnlockables>> load = ApiManager.Singleton.SendApiRequest<PlayerUnlockables>("unlockables", nameof(Method.GET));
            yield return new WaitUntil(() => load.IsCompleted);
            if (!load.Result.Success)
            {
                Debug.LogError("[UnlockablesManager] loading the unlockables failed: " + load.Result.error?.readableMessage);
                yield break;
            }
            unlockables = load.Result.Data.unlockables;
            data = load.Result.Data.data;
            MainManager.I.hasLoadedUnlockables = true;
        }
    }
}
