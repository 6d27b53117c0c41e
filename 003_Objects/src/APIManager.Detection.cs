/// <summary>Reports of a player caught doing what the game forbids.</summary>
public partial class APIManager
{
    public enum DetectionType
    {
        MASTER_CLIENT
    }

    /// <summary>Reports the user caught doing the thing: the report goes on the API's event queue.</summary>
    public static void SendDetection(string userId, DetectionType type) =>
        Instance.EventQueuePost("detection", parameters =>
        {
            parameters["userId"] = userId;
            parameters["type"] = type.ToString();
        });
}
