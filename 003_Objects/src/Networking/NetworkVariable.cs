using System;

namespace Networking
{
    /// <summary>
    /// A value shared with the other clients; with a source given, it reads the current game state.
    /// </summary>
    public class NetworkVariable<T>
    {
        private readonly Func<T> source;
        private T value;

        public NetworkVariable(T value = default) => this.value = value;

        public NetworkVariable(Func<T> source) => this.source = source;

        public event Action<T> OnValueChanged;

        public T Value
        {
            get => source != null ? source() : value;
            set
            {
                bool changed = !Equals(this.value, value);
                this.value = value;
                if (changed) OnValueChanged?.Invoke(value);
            }
        }
    }
}
