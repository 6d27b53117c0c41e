using Newtonsoft.Json;
using Photon.Pun;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace Objects
{
    /// <summary>
    /// Writes the local player's look and role filter into their Photon properties, which the room
    /// shares with the other players.
    /// </summary>
    public class PlayerCustomProperties
    {
        public const string RoleFilterKey = "RoleFilter";
        public const string BodyColorKey = "SelectedColorIndex";
        public const string CosmeticsKey = "Cosmetics";

        private static void Set(string key, object value) =>
            PhotonNetwork.LocalPlayer.SetCustomProperties(new Hashtable { { key, value } });

        public void AddRoleFilter(string role) => Set(RoleFilterKey, role);

        public void RemoveRoleFilter() => Set(RoleFilterKey, null);

        public void SetBodyColor(int color) => Set(BodyColorKey, color);

        public void SetCosmetics(CosmeticsData cosmetics) => Set(CosmeticsKey, JsonConvert.SerializeObject(cosmetics));
    }
}
