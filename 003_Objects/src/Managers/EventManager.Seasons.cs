using System;
using System.Linq;

namespace Managers
{
    /// <summary>
    /// The game's seasonal events, each one of the events handler's events by id: running, to come or ended.
    /// </summary>
    public partial class EventManager
    {
        public static EventManager Instance { get; } = new EventManager();

        /// <summary>Where the event with the id stands now; an event the handler does not know is inactive.</summary>
        public EventStatus GetEventStatus(string eventId)
        {
            EventsHandler.EventData data = EventsHandler.Instance.events.FirstOrDefault(e => e.id == eventId);
            if (data == null)
                return EventStatus.INACTIVE;
            long now = new DateTimeOffset(TutorialsHelper.Instance.GetBackendTimeStamp()).ToUnixTimeSeconds();
            if (now > data.endDate)
                return EventStatus.ENDED;
            return now >= data.startDate ? EventStatus.ACTIVE : EventStatus.INACTIVE;
        }

        public EventStatus GetSalliesKissesEventStatus() => GetEventStatus("SalliesKisses");

        public EventStatus GetHalloweenEventStatus() => GetEventStatus("Halloween");

        public EventStatus GetHoliday2022EventStatus() => GetEventStatus("Holiday2022");

        public bool IsSalliesKisses() => GetSalliesKissesEventStatus() == EventStatus.ACTIVE;

        public bool IsHalloween() => GetHalloweenEventStatus() == EventStatus.ACTIVE;

        public bool IsHoliday2022() => GetHoliday2022EventStatus() == EventStatus.ACTIVE;

        public bool IsHalloweenSeasonal() => GetEventStatus("HalloweenSeasonal") == EventStatus.ACTIVE;

        public bool IsCandyCop() => GetEventStatus("CandyCop") == EventStatus.ACTIVE;
    }
}
