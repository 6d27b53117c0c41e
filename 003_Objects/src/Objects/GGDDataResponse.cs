/*
 * Backend reply whose body is a GGDDataBody, alongside inherited status fields.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Objects
{
    [System.Serializable]
    public class GGDDataResponse : BackendResponse
    {
        public GGDDataBody body;
    }
}
