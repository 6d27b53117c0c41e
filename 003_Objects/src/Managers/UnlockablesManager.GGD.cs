using System.Collections.Generic;
using System.Threading.Tasks;
using Objects;

namespace Managers
{
    public partial class UnlockablesManager
    {
        /// <summary>
        /// A game data record and whether it was just fetched (true) or came from the cache (false).
        /// </summary>
        public class CachedObject<T>
        {
            public T Object;
            public bool IsNewObject;
        }

        /// <summary>
        /// The kill feed menu themes and the condition that unlocks each, by item id.
        /// </summary>
        public class KillFeedThemeData
        {
            public MenuThemes.KillFeedMenuTheme[] killFeedMenuThemes = new MenuThemes.KillFeedMenuTheme[0];
            public Dictionary<string, string> killFeedKillCondition = new Dictionary<string, string>();
        }

        /// <summary>Time left (ms) before each item's cage can be redeemed, by item id.</summary>
        public Dictionary<string, long> cageRedemptionDict = new Dictionary<string, long>();
        /// <summary>Time left (ms) of each item's early access cage, by item id.</summary>
        public Dictionary<string, long> eaCageRedemptionDict = new Dictionary<string, long>();
        /// <summary>Items unlocked for a while by watching an ad.</summary>
        public HashSet<string> cageAdTemporaryUnlocked = new HashSet<string>();
        /// <summary>The player's items of the game data, by item id.</summary>
        public Dictionary<string, UserUnlockableGGDResponse> ownedGGDAssets = new Dictionary<string, UserUnlockableGGDResponse>();
        /// <summary>The items whose data is to be loaded.</summary>
        public HashSet<string> unlockableDataIds = new HashSet<string>();
        /// <summary>The kill feed themes the player may use; null until GetMenuTheme has loaded them.</summary>
        public KillFeedThemeData menuThemeData;
        /// <summary>Each kill feed theme's asset (bundle/name), by theme item id.</summary>
        public Dictionary<string, string> cachedThemes = new Dictionary<string, string>();
        /// <summary>The item equipped in each slot, as the service last gave it.</summary>
        public Dictionary<string, string> loadout = new Dictionary<string, string>();

        private readonly Dictionary<string, GGDDataBody> ggdDataCache = new Dictionary<string, GGDDataBody>();

        public static UnlockablesManager GetManager() => Instance;

        /// <summary>Records the player's items from the game data.</summary>
        public Task GetUnlockables(UserUnlockableGGDResponse[] items)
        {
            ownedGGDAssets.Clear();
            foreach (var item in items)
            {
                if (item?.item?.id != null)
                    ownedGGDAssets[item.item.id] = item;
            }
            return Task.CompletedTask;
        }

        public bool IsGGDAssetOwned(string id) => id != null && ownedGGDAssets.ContainsKey(id);

        public void AddUnlockableDataFromId(int id) => AddUnlockableDataFromId(id.ToString());

        public void AddUnlockableDataFromId(string id)
        {
            if (!string.IsNullOrEmpty(id))
                unlockableDataIds.Add(id);
        }

        /// <summary>Loads the kill feed themes from the service; each theme's asset is kept by its id.</summary>
        public async Task GetMenuTheme()
        {
            if (ServicesManager.client == null)
                return;
            var response = await ServicesManager.client.GetMenuThemes();
            if (response.requestState != RequestState.SUCCESS || response.body == null)
                return;
            menuThemeData = response.body;
            foreach (var theme in menuThemeData.killFeedMenuThemes)
                cachedThemes[theme.ggdGetUuid] = AssetBundlesHandler.UNLOCKABLES_BUNDLE + "/" + theme.ggdGetUuid;
        }

        /// <summary>Loads the item equipped in each slot from the service.</summary>
        public async Task GetUnlockableLoadout()
        {
            if (ServicesManager.client == null)
                return;
            var response = await ServicesManager.client.GetUnlockableLoadout();
            if (response.requestState == RequestState.SUCCESS && response.body != null)
                loadout = response.body;
        }

        /// <summary>The game data record of the given id: from the cache, or fetched from the service.</summary>
        public async Task<CachedObject<GGDDataBody>> GetGGDDataById(string id)
        {
            if (ggdDataCache.TryGetValue(id, out var cached))
                return new CachedObject<GGDDataBody> { Object = cached, IsNewObject = false };
            var response = ServicesManager.client == null ? null : await ServicesManager.client.GetGGDDataById(id);
            var data = response != null && response.requestState == RequestState.SUCCESS ? response.body?.getGGD : null;
            if (data != null)
                ggdDataCache[id] = data;
            return new CachedObject<GGDDataBody> { Object = data ?? new GGDDataBody(), IsNewObject = true };
        }
    }
}
