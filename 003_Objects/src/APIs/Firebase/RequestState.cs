namespace APIs.Firebase
{
    /// <summary>
    /// How a request to the Firebase database or its token service ended.
    /// </summary>
    public enum RequestState
    {
        Success,
        Failed
    }

    /// <summary>
    /// A Firebase request's end and, on success, its data.
    /// </summary>
    public partial class RequestResponse<T>
    {
        public RequestState state;
        public T Data;

        public RequestResponse(RequestState state, T data = default)
        {
            this.state = state;
            Data = data;
        }

        public bool IsSuccess => state == RequestState.Success;
    }
}
