using System;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AWS.AppSync.Objects
{
    /// <summary>
    /// The state of one AppSync request: its id, the HTTP answer when there was one, and the error text
    /// that an error message's payload carries.
    /// </summary>
    public class RequestState
    {
        public string id;
        [JsonIgnore]
        public HttpResponseMessage httpResponse;
        public string error;

        /// <summary>
        /// The payload of a message from the server; its errors become the error text.
        /// </summary>
        [JsonProperty("payload")]
        protected virtual JObject payload { set => error = value?["errors"]?.ToString(Formatting.None); }
    }

    /// <summary>
    /// A request's answer: the body of a query's HTTP response, or the payload of a subscription's data message.
    /// </summary>
    public class RequestResponse<T> : RequestState
    {
        public DateTime time;
        public RequestResponseData<T> data;

        protected override JObject payload
        {
            set
            {
                base.payload = value;
                data = value?.ToObject<RequestResponseData<T>>();
            }
        }
    }

    /// <summary>
    /// A GraphQL answer: its data, and its errors when there are any.
    /// </summary>
    public class RequestResponseData<T>
    {
        public T data;
        public JArray errors;
    }
}
