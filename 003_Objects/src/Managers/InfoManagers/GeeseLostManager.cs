/*
 * Wraps the two geese-lost calls on GarraDorRestClient's WalletApiClient. AddGeeseLost reports the
 * post as a RequestState, with the response body in its failure message. GetGeeseLost returns the
 * daily count, and falls back to 0 on a non-200 status or an empty body while passing the real
 * status along, so callers can tell a real zero from a failed call.
 */
using System.Threading.Tasks;
using Objects;
using UnityEngine;

namespace Managers.InfoManagers
{
    public class GeeseLostManager : MonoBehaviour
    {
        public async Task<RequestState> AddGeeseLost(int value)
        {
            var result = await GarraDorRestClient.Instance().WalletApiClient.PostGeeseLostAdd(value);

            if (!result.Success)
            {
                return new RequestState
                {
                    type = RequestState.Type.FAILED,
                    message = $"Something went wrong geese lost : {result.Body}"
                };
            }

            return new RequestState { type = RequestState.Type.SUCCESS };
        }

        public async Task<RequestResponse<int>> GetGeeseLost()
        {
            var result = await GarraDorRestClient.Instance().WalletApiClient.GetGeeseLost();

            if (result.Status != 200)
            {
                return new RequestResponse<int>(result.Status, 0);
            }

            var body = result.Body;

            if (body is null)
            {
                return new RequestResponse<int>(result.Status, 0);
            }

            return new RequestResponse<int>(result.Status, body.dailyLost);
        }
    }
}
