/*
 * Reply body carrying one integer count named dailyLost.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Objects
{
    [System.Serializable]
    public class GeeseLostResponseBody
    {
        public int dailyLost;
    }
}
