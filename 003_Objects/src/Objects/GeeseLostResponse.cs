/*
 * Backend reply whose body is a GeeseLostResponseBody, plus inherited status fields.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Objects
{
    [System.Serializable]
    public class GeeseLostResponse : BackendResponse
    {
        public GeeseLostResponseBody body;
    }
}
