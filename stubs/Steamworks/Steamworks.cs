// Stand-in for Steamworks.NET: no Steam client runs on this machine, so the API answers as it
// does when none is there (Init fails, nothing is subscribed, no lobby is joined).
namespace Steamworks
{
    public static class SteamAPI
    {
        public static bool IsSteamRunning() => false;
        public static bool Init() => false;
        public static void RunCallbacks() { }
    }

    public static class SteamFriends
    {
        public static bool SetRichPresence(string pchKey, string pchValue) => false;
    }

    public static class SteamUserStats
    {
        public static bool SetAchievement(string pchName) => false;
        public static bool ClearAchievement(string pchName) => false;
        public static bool StoreStats() => false;
    }

    public static class SteamApps
    {
        public static bool IsSubscribedApp(AppId_t appID) => false;
    }

    public static class SteamMatchmaking
    {
        public static int GetLobbyMemberLimit(CSteamID steamIDLobby) => 0;
        public static bool SetLobbyMemberLimit(CSteamID steamIDLobby, int cMaxMembers) => false;
    }

    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong ulSteamID) => m_SteamID = ulSteamID;
        public static explicit operator CSteamID(ulong value) => new CSteamID(value);
        public static explicit operator ulong(CSteamID value) => value.m_SteamID;
    }

    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint value) => m_AppId = value;
        public static explicit operator AppId_t(uint value) => new AppId_t(value);
        public static explicit operator uint(AppId_t that) => that.m_AppId;
    }

    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        /// <summary>Registers the callback; with no Steam client nothing is ever dispatched to it.</summary>
        public static Callback<T> Create(DispatchDelegate func) => new Callback<T>();
    }

    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    public enum EFloatingGamepadTextInputMode
    {
        k_EFloatingGamepadTextInputModeModeSingleLine,
        k_EFloatingGamepadTextInputModeModeMultipleLines,
        k_EFloatingGamepadTextInputModeModeEmail,
        k_EFloatingGamepadTextInputModeModeNumeric
    }

    public static class SteamUtils
    {
        /// <summary>No Steam client, so no on-screen keyboard is shown.</summary>
        public static bool ShowFloatingGamepadTextInput(EFloatingGamepadTextInputMode mode, int x, int y, int width, int height) => false;

        public static bool DismissFloatingGamepadTextInput() => false;
    }

    public struct FloatingGamepadTextInputDismissed_t
    {
    }
}
