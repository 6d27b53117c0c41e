using System.Threading.Tasks;
using Managers;
using Objects;

/// <summary>
/// The account backend: registers the signed-up users and reads their nicknames. An answer that
/// doesn't come throws a RequestError with the reason.
/// </summary>
public class BRARATOBackendManager
{
    public async Task<RequestResponse<NewUserBackendResponse>> BRARATOBackendCreateNewUser(User user)
    {
        RestResponse<NewUserBackendResponse> answer = await GarraDorRestClient.Send<NewUserBackendResponse>("users", user);
        return new RequestResponse<NewUserBackendResponse>(Checked(answer, RequestMethod.POST).Status, answer.Body);
    }

    public async Task<RequestResponse<string>> BRARATOBackendGetUserNickname(User user)
    {
        RestResponse<string> answer = await GarraDorRestClient.Send<string>($"users/{user.UserID}/nickname");
        return new RequestResponse<string>(Checked(answer, RequestMethod.GET).Status, answer.Body);
    }

    private static RestResponse<T> Checked<T>(RestResponse<T> answer, RequestMethod method) =>
        answer.Success ? answer : throw new RequestError(method, ErrorCodes.NOT_REGISTERED, answer.Text, new MiniJSONObject { ["status"] = answer.Status });
}
