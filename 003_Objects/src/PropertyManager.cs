using Photon.Pun;

/// <summary>
/// The local player's properties that the room properties are built from, and the economy's
/// settings: the saved ones through Saver.
/// </summary>
public static partial class PropertyManager
{
    /// <summary>How the PAX economy prices: "FIXED" shows a fifth of the costs.</summary>
    public static string PaxEconomy = "";

    /// <summary>Whether the player joined the room with its code.</summary>
    public static bool UsedRoomCode;

    public static string UserTag => Saver.GetString("userTag") ?? "";

    public static string PlayerNick => PhotonNetwork.NickName;

    public static bool GetCanUsePet() => Saver.GetInt("canUsePet") == 1;

    public static bool GetUsedRoomCode() => UsedRoomCode;
}
