using System;
using System.Collections.Generic;

namespace Interactive
{
    public static partial class beat
    {
        /// <summary>
        /// The game's message bus: a sticky message stays the last of its kind, for whoever reads
        /// it later; MessagePosted tells of each one.
        /// </summary>
        public class MessageBus
        {
            private readonly Dictionary<Type, object> sticky = new Dictionary<Type, object>();

            public event Action<object> MessagePosted;

            public void PostSticky<T>(T message)
            {
                sticky[typeof(T)] = message;
                MessagePosted?.Invoke(message);
            }
        }

        public static readonly MessageBus msgBus = new MessageBus();
    }
}
