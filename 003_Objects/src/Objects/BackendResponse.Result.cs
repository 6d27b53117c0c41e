namespace Objects
{
    public partial class BackendResponse
    {
        /// <summary>How the request went, as the backend reports it.</summary>
        public ResultEnum result;
    }
}
