/*
 * Packs a host, API key and token into JSON with Unity's JsonUtility, then returns it
 * Base64-encoded.
 */
using System.Text;
using UnityEngine;

namespace AWS.AppSync.Client
{
    public class BetterHeader : BetterAuthorization
    {
        public BetterHeader(string Host, string APIKey, string token)
        {
            host = Host;
            apiKey = APIKey;
            Authorization = token;

        }

        public string GetEncodedHeader()
        {
            var auth = new BetterAuthorization()
            {
                host = host,
                apiKey = apiKey,
                Authorization = Authorization
            };

            string jsonString = JsonUtility.ToJson(auth);
            byte[] byteArray = Encoding.UTF8.GetBytes(jsonString);

            // Base64 of the UTF-8 bytes: a JSON string of n bytes becomes 4·ceil(n/3) characters,
            // e.g. 30 bytes give 40.
            return System.Convert.ToBase64String(byteArray);
            
        }
    }
}
