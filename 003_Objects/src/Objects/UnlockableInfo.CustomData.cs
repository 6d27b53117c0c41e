using Newtonsoft.Json;

namespace Objects
{
    public partial class UnlockableInfo
    {
        /// <summary>The item's own data (a beak's side, ...) as JSON.</summary>
        public string customData;

        /// <summary>The item's own data read as T (T's defaults when it has none).</summary>
        public T GetCustomData<T>() where T : new() =>
            string.IsNullOrEmpty(customData) ? new T() : JsonConvert.DeserializeObject<T>(customData);
    }
}
