using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Managers
{
    /// <summary>The backend's daily login bonus: collecting today's reward.</summary>
    public static class LoginBonusService
    {
        public static async Task<ServiceResponse> CollectLoginBonus() =>
            ServiceResponse.Of(await GarraDorRestClient.Send<JToken>("login-bonus/collect", new { }));
    }
}
