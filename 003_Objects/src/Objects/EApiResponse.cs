namespace Objects
{
    /// <summary>
    /// How a backend request ended.
    /// </summary>
    public enum EApiResponse
    {
        SUCCESS,
        FAILURE_NO_INTERNET,
        FAILURE_TOKEN_EXPIRED,
        FAILURE_BAD_REQUEST
    }
}
