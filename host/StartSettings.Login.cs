using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The login panels' serialized values: where their buttons and fields lie (centre and size, in pixels), clear of
    /// the menu's columns and of the create-game button, and where the sign-in panel waits until it slides in.
    /// </summary>
    public static partial class StartSettings
    {
        /// <summary>
        /// The start panel's row (y 980); the sign-in panel's fields (y 880) and buttons (y 780); the create-account,
        /// forgot-password and fill-info panels (one open at a time) share the fields' row (y 680), the buttons' row
        /// (y 420) and the create-account panel's back button (y 160).
        /// </summary>
        public static readonly Dictionary<string, Rect> LoginPlaces = new()
        {
            ["Sign In"] = new Rect(560, 980, 300, 80),
            ["Create Account"] = new Rect(960, 980, 300, 80),
            ["Sign In Email"] = new Rect(560, 880, 300, 80),
            ["Sign In Password"] = new Rect(960, 880, 300, 80),
            ["Log In"] = new Rect(560, 780, 300, 80),
            ["Forgot Password"] = new Rect(960, 780, 300, 80),
            ["Sign In Back"] = new Rect(1360, 780, 300, 80),
            ["Email"] = new Rect(560, 680, 300, 80),
            ["Password"] = new Rect(960, 680, 300, 80),
            ["Repeat Password"] = new Rect(1360, 680, 300, 80),
            ["Nickname"] = new Rect(560, 680, 300, 80),
            ["First Name"] = new Rect(960, 680, 300, 80),
            ["Last Name"] = new Rect(1360, 680, 300, 80),
            ["Next"] = new Rect(560, 420, 300, 80),
            ["Create"] = new Rect(960, 420, 300, 80),
            ["Create Sign In"] = new Rect(1360, 420, 300, 80),
            ["Back"] = new Rect(560, 160, 300, 80),
            ["Cancel"] = new Rect(960, 160, 300, 80),
            ["Recover"] = new Rect(560, 420, 300, 80),
            ["Recover Cancel"] = new Rect(960, 420, 300, 80),
            ["Continue"] = new Rect(560, 420, 300, 80),
        };

        /// <summary>The sign-in panel's x while it is out of view (where its Cancel slides it back to).</summary>
        public const float SignInPanelAwayX = 2000f;

        /// <summary>The login canvas lies under the popups' canvas.</summary>
        public const int LoginSortingOrder = 5;
    }
}
