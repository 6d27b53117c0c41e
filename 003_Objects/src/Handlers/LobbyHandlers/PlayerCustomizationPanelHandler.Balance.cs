using Managers;
using Objects;

namespace Handlers.LobbyHandlers;

/// <summary>The panel's currency counters: each shows the player's balance of its currency, as the wallet read it.</summary>
public partial class PlayerCustomizationPanelHandler
{
	/// <summary>Each counter shows its currency's balance, in its currency's colours.</summary>
	private void ShowBalance()
	{
		if (currencyHandlers == null || !MainManager.HasInstance || MainManager.I.balanceManager == null)
			return;
		foreach (CurrencyCustomizationHandler handler in currencyHandlers)
			handler.SetCurrencyInfo(MainManager.I.balanceManager.GetBalance(handler.currencyID, WalletType.BALANCE),
				MainManager.I.balanceManager.GetCurrencyInfo(handler.currencyID));
	}
}
