/*
 * Short error codes in two ranges: platform and anti-cheat setup failures count down from
 * Int16.MaxValue, while login, user-creation and anti-cheat runtime errors count up from zero.
 */
using System;

namespace Assets.Scripts.Managers.SecurityManagers
{
    public static class ErrorCodes
    {
        public const short PlatformCreationFailed = System.Int16.MaxValue;          // 32767
        /// <summary>
        /// Each following code subtracts one more, so this is 32766 and EasyAntiCheatSessionLr is
        /// 32763.
        /// </summary>
        public const short EasyAntiCheatNotRunning = System.Int16.MaxValue - 1;
        public const short EasyAntiCheatBindFailed = System.Int16.MaxValue - 2;
        public const short EasyAntiCheatSessionJr = System.Int16.MaxValue - 3;
        public const short EasyAntiCheatSessionLr = System.Int16.MaxValue - 4;

        public const short PlatformLoginFailed = 0;
        public const short PlatformCreateUserFailed = 1;

        public const short EasyAntiCheatViolation = 2;
        public const short EasyAntiCheatFailure = 3;
    }
}
