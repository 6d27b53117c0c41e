/*
 * Common backend reply carrying a success flag and status text, extended by response types.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Objects
{
    [System.Serializable]
    public partial class BackendResponse
    {
        public bool isSuccess;
        public string statusText;
    }
}
