using System.Reflection;
using Beebyte.Obfuscator;
using Handlers.GameHandlers.SpecialBehaviour;

namespace Managers.GameManagers
{
    /// <summary>
    /// Receives this level's shuttle, teleporter and decontamination events.
    /// </summary>
    public class NexusColonyEvents : MapEvents<NexusColonyManager, ENexusColonyEvent>
    {
        /// <summary>
        /// Each event goes to its handler; the shuttle's move carries no data.
        /// </summary>
        protected override void OnMapEventReceive(ENexusColonyEvent _event, object[] _eventData)
        {
            switch (_event)
            {
                case ENexusColonyEvent.SHUTTLE_MOVE: NexusColonyMapEvent_Shuttle_Move(); break;
                case ENexusColonyEvent.TELEPORTER_DAMAGE: NexusColonyMapEvent_Teleporter_Damage(_eventData); break;
                case ENexusColonyEvent.DECONTAMINATE: NexusColonyMapEvent_Decontaminate(_eventData); break;
            }
        }

        [Obfuscation(Exclude = false)]
        [ReplaceLiteralsWithName]
        private void NexusColonyMapEvent_Shuttle_Move()
        {
            // The shuttle leaves its dock: in flight, with the decontamination counting from zero.
            ShuttleMapFeature shuttle = NexusColonyManager.Instance?.GetShuttle();
            if (shuttle == null || !shuttle.IsEnabled) return;
            shuttle.Send();
        }

        /// <summary>
        /// The teleporter and decontamination handlers take a payload, while the shuttle handler
        /// takes none.
        /// </summary>
        [Obfuscation(Exclude = false)]
        [ReplaceLiteralsWithName]
        private void NexusColonyMapEvent_Teleporter_Damage(object[] _eventData)
        {
            // The payload: the event, the teleporter damaged, which goes out of use.
            TeleporterNexusMapFeature teleporter = NexusColonyManager.Instance?.GetNexusTeleporter();
            if (teleporter != null) teleporter.TeleporterSetActive((string)_eventData[1], false);
        }

        [Obfuscation(Exclude = false)]
        [ReplaceLiteralsWithName]
        private void NexusColonyMapEvent_Decontaminate(object[] _eventData)
        {
            // The payload: the event, the dock the shuttle lands at (1 left, 2 right); the decontamination ends.
            ShuttleMapFeature shuttle = NexusColonyManager.Instance?.GetShuttle();
            if (shuttle == null) return;
            shuttle.IsCountingDown = false;
            shuttle.IsLanded = true;
            shuttle.LandingStatus = System.Convert.ToInt32(_eventData[1]);
        }
    }
}
