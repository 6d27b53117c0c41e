/// <summary>How the backend says a request went.</summary>
public enum ResultEnum
{
    Failure,
    Success
}
