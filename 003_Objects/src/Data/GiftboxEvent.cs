using System;

namespace Data
{
    /// <summary>
    /// The gift box's events; ON_OPENED_GIFT_PANEL is raised when the gift panel opens.
    /// </summary>
    public static class GiftboxEvent
    {
        public static Action ON_OPENED_GIFT_PANEL;
    }
}
