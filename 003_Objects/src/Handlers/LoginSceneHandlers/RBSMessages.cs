/*
 * Holds the fixed status strings that the backend's replies are compared against; each constant's
 * value equals its own name, so a reply reading SUCCESS matches SUCCESS exactly.
 */
namespace Handlers.LoginSceneHandlers
{
    /// <summary>The states and messages the account backend answers with.</summary>
    public static class RBSMessages
    {
        public const string SUCCESS = "SUCCESS";
        public const string SUCCESS_USER_ALREADY_REGISTERED = "SUCCESS_USER_ALREADY_REGISTERED";
        public const string BE_USER_NOT_FOUND = "BE_USER_NOT_FOUND";
        public const string BE_USER_PROPERTY_NICKNAME_NOT_SET = "BE_USER_PROPERTY_NICKNAME_NOT_SET";
        public const string FAIL_USER_NOT_REGISTERED = "FAIL_USER_NOT_REGISTERED";
    }
}
