/// <summary>How an account signs in (the ACCOUNT_TYPE of the user info and the loginType of a save).</summary>
public enum LOGIN_TYPE
{
    GUEST,
    FACEBOOK,
    FIREBASE,
    APPLE,
    GOOGLE,
    STEAM,
    DISCORD,
    OLD_BETA_STEAM
}
