namespace Managers
{
    public partial class EventManager
    {
        /// <summary>A task panel's status changed.</summary>
        public readonly struct PanelStatusEvent
        {
            public readonly object Panel;
            public readonly PanelStatus Status;

            public PanelStatusEvent(object panel, PanelStatus status)
            {
                Panel = panel;
                Status = status;
            }
        }

        /// <summary>Tells the listeners of PanelStatusEvent the panel's new status.</summary>
        public static void TriggerPanelEvent(object panel, PanelStatus status) => Raise(new PanelStatusEvent(panel, status));
    }
}
