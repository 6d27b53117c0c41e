using BestHTTP;

namespace APIs.Firebase
{
    /// <summary>A cloud function call as it ended: completed, or where it failed, and the HTTP answer it got.</summary>
    public partial class RequestResponse<T>
    {
        /// <summary>Whether the call completed with a good answer.</summary>
        public bool completedRequest;

        public Networks.RequestResult requestResult;

        /// <summary>The HTTP answer; null when the server could not be reached.</summary>
        public HTTPResponse httpResponse;
    }
}
