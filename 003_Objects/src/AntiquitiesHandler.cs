/*
 * Toggles the cosmetic locker UI once its cosmetics have loaded, and opens the linked limited shop
 * panel, asking the input manager to rescan before either.
 */
using UnityEngine;

public class AntiquitiesHandler : MallRoomHandler
{
    [SerializeField] private LimitedShopHandler limitedShopHandler;
    
    public void OpenCollectionsPanel()
    {
        if (Global.MMO.ProgressionSystem.CosmeticLockerUIManager.Instance && Global.MMO.ProgressionSystem.CosmeticLockerUIManager.Instance.hasLoadedCosmetics)
        {
            GameInputManager.Instance.TryReScan();
            // Passes the opposite of the panel's current active state, so each call flips it.
            Global.MMO.ProgressionSystem.CosmeticLockerUIManager.Instance.ShowUI(!Global.MMO.ProgressionSystem.CosmeticLockerUIManager.Instance.panelHolder.activeSelf);
        }
    }

    public void OpenLimitedShop()
    {
        GameInputManager.Instance.TryReScan();
        limitedShopHandler.OpenPanel();
    }
}
