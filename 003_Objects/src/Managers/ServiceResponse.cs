using Newtonsoft.Json.Linq;

namespace Managers
{
    /// <summary>
    /// A backend service's answer: its HTTP status (0 when there was none), its JSON data, and the
    /// error's text when it failed.
    /// </summary>
    public class ServiceResponse
    {
        public int Status;
        public JToken Data;
        public string ErrorMessage;

        public bool Success => Status >= 200 && Status < 300;

        public static ServiceResponse Of(RestResponse<JToken> answer) => new ServiceResponse
        {
            Status = answer.Status,
            Data = answer.Body,
            ErrorMessage = answer.Success ? null : answer.Text
        };
    }

    public static class ServiceResponseExtensions
    {
        /// <summary>The data read as T.</summary>
        public static T ToBody<T>(this JToken data) => data == null ? default : data.ToObject<T>();
    }
}
