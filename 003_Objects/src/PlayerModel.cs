using System;
using System.Threading.Tasks;
using Managers;
using Objects;

/// <summary>
/// The player's gifting data as the backend holds it: when it may gift again, the giftables that
/// no longer exist, and its wallet (kept on the record once read).
/// </summary>
public class PlayerModel
{
    public Task<RequestResponse<DateTime>> GetGiftWaitTime() => ApiManager.Singleton.SendApiRequest<DateTime>("users/gifts/wait-time", "GET");

    public Task<RequestResponse<NonExistingGiftables>> GetNonExistingGiftables() =>
        ApiManager.Singleton.SendApiRequest<NonExistingGiftables>("users/gifts/non-existing", "GET");

    public async Task<RequestResponse<PlayerWallet>> GetWallet()
    {
        RequestResponse<PlayerWallet> response = await ApiManager.Singleton.SendApiRequest<PlayerWallet>("users/wallet", "GET");
        if (response.Success && response.Data != null) PlayerData.Instance.Wallet = response.Data;
        return response;
    }
}
