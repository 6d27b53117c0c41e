using UnityEngine;

namespace Host
{
    public static partial class StartSettings
    {
        /// <summary>The verification panel's Resend Mail and Check buttons (centre and size).</summary>
        public static readonly Rect[] VerifyButtons = { new Rect(560, 300, 300, 80), new Rect(960, 300, 300, 80) };
    }
}
