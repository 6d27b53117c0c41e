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
        /// Ignores both the event value and its data.
        /// </summary>
        protected override void OnMapEventReceive(ENexusColonyEvent _event, object[] _eventData) {}

        [Obfuscation(Exclude = false)]
        [ReplaceLiteralsWithName]
        private void NexusColonyMapEvent_Shuttle_Move() {}

        /// <summary>
        /// The teleporter and decontamination handlers take a payload, while the shuttle handler
        /// takes none.
        /// </summary>
        [Obfuscation(Exclude = false)]
        [ReplaceLiteralsWithName]
        private void NexusColonyMapEvent_Teleporter_Damage(object[] _eventData) {}

        [Obfuscation(Exclude = false)]
        [ReplaceLiteralsWithName]
        private void NexusColonyMapEvent_Decontaminate(object[] _eventData) {}
    }
}
