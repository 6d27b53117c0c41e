/*
 * Checks voice provider lookup by language, 3D channel property round trips and login-server
 * matching in ChatTypes.
 */
using System.Collections.Generic;
using Xunit;

namespace Tests.TopLevel
{
    public class ChatTypesTests
    {
        [Fact]
        public void ALanguageGoesToVivoxFirstThenPhotonVoiceAndAnUnlistedOneToNeither()
        {
            var vivox = new ChatTypes.VoiceProvider { type = "vivox", languages = new[] { "en", "fr" } };
            var photon = new ChatTypes.VoiceProvider { type = "photon", languages = new[] { "fr", "ja" } };
            var providers = new ChatTypes.VoiceProviders { vivox = vivox, photonVoice = photon };

            Assert.True(providers.IsDataValid());
            // "fr" is listed by both providers and goes to vivox; "ja" is only Photon's; "EN"
            // matches neither, since the lists hold lower-case "en".
            Assert.Same(vivox, providers.GetVoiceProvider("fr"));
            Assert.Same(photon, providers.GetVoiceProvider("ja"));
            Assert.Null(providers.GetVoiceProvider("EN"));
            // A VoiceProviders with no photonVoice entry is not valid.
            Assert.False(new ChatTypes.VoiceProviders { vivox = vivox }.IsDataValid());
        }

        [Fact]
        public void ChannelPropertiesAndLoginServersAreReadBackFromTheirSentForms()
        {
            var props = new ChatTypes.VivoxChannel3DProperties(32, 8, 1.5f, 2);
            var back = new ChatTypes.VivoxChannel3DProperties(props.ToDictionary());
            // Properties turned into a dictionary and read back give the same property string.
            Assert.Equal(props.GetPropsString(), back.GetPropsString());

            var partial = new ChatTypes.VivoxChannel3DProperties(new Dictionary<string, string> { ["AudibleDistance"] = "20" });
            // Keys missing from the dictionary leave their values at zero.
            Assert.Equal((20, 0, 0f), (partial.audibleDistance, partial.conversationalDistance, partial.audioFadeIntensityByDistance));

            var server = new ChatTypes.VoiceServer(new ChatTypes.VoiceLoginPayload("s1", "domain", "issuer", "token"));
            // The same domain and issuer count as the same server even when server id and token
            // differ; a different domain does not.
            Assert.True(server.IsUsingThisServer(new ChatTypes.VoiceLoginPayload("s2", "domain", "issuer", "other")));
            Assert.False(server.IsUsingThisServer(new ChatTypes.VoiceLoginPayload("s1", "elsewhere", "issuer", "token")));
        }
    }
}
