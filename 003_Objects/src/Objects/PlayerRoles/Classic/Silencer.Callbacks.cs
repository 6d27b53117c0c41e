using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;

namespace Objects.PlayerRoles.Classic
{
    public partial class Silencer
    {
        /// <summary>
        /// Sends the callback's objects (made from the silencer, its holder, the player and the flag)
        /// to every role under the name given.
        /// </summary>
        private void SetObjectCallback(string name, Func<Silencer, PlayableEntity, PlayableEntity, bool, List<object>> make, PlayableEntity player, bool flag)
        {
            var objects = make(this, Owner, player, flag);
            PlayerManager.Instance.Broadcast(new[] { name }.Concat(objects.Select(o => Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture))).ToArray());
        }

        /// <summary>The object a callback sent (an entity by its network id); found tells whether there is one.</summary>
        private T GetObjectCallback<T>(string data, out bool found) where T : class
        {
            T result = null;
            if (uint.TryParse(data, out uint netId) && netId != PlayableEntity.InvalidSourceNetId)
                result = PlayableEntity.PlayableEntities.Values.FirstOrDefault(e => e != null && e.SourceNetId == netId) as T;
            found = result != null;
            return result;
        }

        /// <summary>The meeting's silence: the player of that network id can't speak in it.</summary>
        private void silenceMeetingRpc(uint netId) => PlayerManager.Instance.Broadcast(nameof(silenceMeetingRpc), netId.ToString());
    }
}
