namespace Objects
{
    /// <summary>
    /// The registration's state (one of the backend's messages) and the token it gives a new user.
    /// </summary>
    public partial class NewUserBackendResponse
    {
        public string state;
        public string token;
    }
}
