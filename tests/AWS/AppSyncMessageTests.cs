using AWS.AppSync.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.AWS
{
    public class AppSyncMessageTests
    {
        [Fact]
        public void StartMessageCarriesItsPayloadAndAuthorization()
        {
            var message = new Message
            {
                id = "sub-1",
                type = "start",
                payload = new Payload
                {
                    data = "{\"query\":\"subscription { onChat { text } }\"}",
                    extensions = new global::AWS.AppSync.Client.Extensions { authorization = new BetterAuthorization { host = "api.example", apiKey = "key" } }
                }
            };

            var json = JObject.Parse(JsonConvert.SerializeObject(message));

            Assert.Equal("sub-1", (string)json["id"]);
            Assert.Equal("start", (string)json["type"]);
            Assert.Contains("onChat", (string)json["payload"]["data"]);
            Assert.Equal("api.example", (string)json["payload"]["extensions"]["authorization"]["host"]);
            Assert.Equal("key", (string)json["payload"]["extensions"]["authorization"]["apiKey"]);
        }

        [Fact]
        public void IncomingDataMessageKeepsItsPayloadAsJson()
        {
            var message = JsonConvert.DeserializeObject<Message>("{\"id\":\"sub-1\",\"type\":\"data\",\"payload\":{\"data\":{\"onChat\":{\"text\":\"hi\"}}}}");

            Assert.Equal("data", message.type);
            Assert.Equal("hi", (string)((JObject)message.payload)["data"]["onChat"]["text"]);
        }
    }
}
