/// <summary>The error codes a sign-in answers for a restricted account.</summary>
public enum RESTRICTION_TYPE
{
    NONE,
    SUSPENDED = 403,
    BANNED = 451
}
