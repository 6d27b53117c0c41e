using System.Collections.Generic;
using Photon.Pun;

/// <summary>Pings the regions (the game's connection) and keeps the last ping of each.</summary>
public class RegionPinger : Singleton<RegionPinger>
{
    public readonly Dictionary<string, int> Pings = new Dictionary<string, int>();

    public void StartPing()
    {
        string region = string.IsNullOrEmpty(PhotonNetwork.CloudRegion) ? "local" : PhotonNetwork.CloudRegion;
        Pings[region] = PhotonNetwork.GetPing();
    }
}
