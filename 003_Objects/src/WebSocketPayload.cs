using System.Collections.Generic;

/// <summary>A network message: its kind and its named values.</summary>
public class WebSocketPayload
{
    public ENetworkMsg type;

    public Dictionary<string, object> data;

    public WebSocketPayload(ENetworkMsg type, Dictionary<string, object> data)
    {
        this.type = type;
        this.data = data;
    }
}
