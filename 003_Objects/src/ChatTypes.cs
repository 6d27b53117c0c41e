/*
 * Groups serializable enums and data classes for voice chat setup inside one static class.
 * VoiceProviders picks one of two configured providers by language, and each provider keeps a
 * string-keyed map of VoiceServer entries. A VoiceServer is built from a VoiceLoginPayload and
 * later matched against other payloads by issuer and domain. VivoxChannel3DProperties converts to
 * and from a dictionary of strings under four fixed keys. VivoxJoinPayload bundles those
 * properties with the channels to join and leave and the login payload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ChatTypes
{
    [Serializable]
    public enum VoiceChatType
    {
        None,
        Vivox,
        PhotonVoice
    }

    [Serializable]
    public enum VoiceEventType
    {
        LOGIN,
        JOIN_CHANNEL,
        JOIN_SUB_CHANNELS,
        LEAVE_ALL_CHANNELS,
        ECHO_CHANNEL,
        RESEND_JOIN_CHANNEL,
        KICK_PLAYER
    }

    [Serializable]
    public enum VivoxTransmissionMode
    {
        None,
        Single,
        All
    }

    [Serializable]
    public enum ChannelType
    {
        None,
        Global
    }

    [Serializable]
    public class VoiceProviders
    {
        public VoiceProvider vivox;
        public VoiceProvider photonVoice;

        /// <summary>
        /// Returns true only when both providers are set. GetVoiceProvider reads both without null
        /// checks, so a false result here means that lookup would throw.
        /// </summary>
        public bool IsDataValid()
        {
            return vivox != null &&
                photonVoice != null;
        }

        /// <summary>
        /// Scans vivox's languages before photonVoice's, using exact, case-sensitive string
        /// equality. A language listed under both therefore resolves to vivox, and one listed under
        /// neither returns null. For example, with "en" in both arrays the result is vivox.
        /// </summary>
        public VoiceProvider GetVoiceProvider(string language)
        {
            for (int i = 0; i < this.vivox.languages.Length; i++)
            {
                if (this.vivox.languages[i] == language)
                {
                    return this.vivox;
                }
            }
            for (int i = 0; i < this.photonVoice.languages.Length; i++)
            {
                if (this.photonVoice.languages[i] == language)
                {
                    return this.photonVoice;
                }
            }
            return null;
        }
    }

    [Serializable]
    public class VoiceProvider
    {
        public string type;
        public string[] languages;
        /// <summary>
        /// Starts empty rather than null, so servers can be added to a new provider straight away.
        /// </summary>
        public Dictionary<string, VoiceServer> servers = new Dictionary<string, VoiceServer>();
    }

    [Serializable]
    public class VoiceServer
    {
        public string server;
        public string issuer;
        public string domain;
        public string secret;
        public string user;
        public string password;

        /// <summary>
        /// Copies only server, issuer and domain. The login token is not kept, and secret, user and
        /// password stay null until assigned.
        /// </summary>
        public VoiceServer(VoiceLoginPayload payload)
        {
            this.server = payload.server;
            this.issuer = payload.issuer;
            this.domain = payload.domain;
        }

        /// <summary>
        /// The server field is not compared, so a payload with the same issuer and domain but a
        /// different server still counts as a match.
        /// </summary>
        public bool IsUsingThisServer(VoiceLoginPayload payload)
        {
            return payload.issuer == issuer && payload.domain == domain;
        }
    }

    [Serializable]
    public class ListeningGroup
    {
        /// <summary>
        /// Both lists start empty, not null, so integers can be added at once.
        /// </summary>
        public List<int> publicGroup = new List<int>();
        public List<int> globalGroup = new List<int>();
    }

    [Serializable]
    public class VoiceLoginPayload
    {
        public string server;
        public string domain;
        public string issuer;
        public string loginToken;

        public VoiceLoginPayload(string server, string domain, string issuer, string loginToken)
        {
            this.server = server;
            this.domain = domain;
            this.issuer = issuer;
            this.loginToken = loginToken;
        }
    }

    [Serializable]
    public class VivoxChannel3DProperties
    {
        public int audibleDistance;
        public int conversationalDistance;
        public float audioFadeIntensityByDistance;
        public int audioFadeModel;

        public VivoxChannel3DProperties(int audibleDistance, int conversationalDistance, float audioFadeIntensityByDistance, int audioFadeModel)
        {
            this.audibleDistance = audibleDistance;
            this.conversationalDistance = conversationalDistance;
            this.audioFadeIntensityByDistance = audioFadeIntensityByDistance;
            this.audioFadeModel = audioFadeModel;
        }

        /// <summary>
        /// Applies only the keys present in delta and leaves each absent field at zero. For
        /// example, {"AudibleDistance": "32"} yields audibleDistance 32 and the other three fields
        /// 0. A value that fails to parse makes the constructor throw, and float.Parse follows the
        /// current culture's number format.
        /// </summary>
        public VivoxChannel3DProperties(Dictionary<string, string> delta)
        {
            if (delta.TryGetValue("AudibleDistance", out string audibleDistance))
            {
                this.audibleDistance = Int32.Parse(audibleDistance);
            }
            if (delta.TryGetValue("ConversationalDistance", out string conversationalDistance))
            {
                this.conversationalDistance = Int32.Parse(conversationalDistance);
            }
            if (delta.TryGetValue("AudioFadeIntensityByDistance", out string audioFadeIntensityByDistance))
            {
                this.audioFadeIntensityByDistance = float.Parse(audioFadeIntensityByDistance);
            }
            if (delta.TryGetValue("AudioFadeModel", out string audioFadeModel))
            {
                this.audioFadeModel = Int32.Parse(audioFadeModel);
            }
        }

        /// <summary>
        /// Always writes all four keys, under the same names the dictionary constructor reads, so
        /// this output can be passed back to that constructor.
        /// </summary>
        public Dictionary<string, string> ToDictionary()
        {
            Dictionary<string, string> props = new Dictionary<string, string>();

            props.Add("AudibleDistance", audibleDistance.ToString());
            props.Add("ConversationalDistance", conversationalDistance.ToString());
            props.Add("AudioFadeIntensityByDistance", audioFadeIntensityByDistance.ToString());
            props.Add("AudioFadeModel", audioFadeModel.ToString());

            return props;
        }

        /// <summary>
        /// Joins the four field values into one readable line.
        /// </summary>
        public string GetPropsString()
        {
            return "audibleDistance =" + audibleDistance +
                " conversationalDistance=" + conversationalDistance +
                " audioFadeIntensityByDistance=" + audioFadeIntensityByDistance +
                " audioFadeModel=" + audioFadeModel;
        }
    }

    [Serializable]
    public class VivoxJoinPayload
    {
        /// <summary>
        /// None of these fields has an initializer, so each stays null until assigned or filled by
        /// deserialization.
        /// </summary>
        public VivoxChannel3DProperties properties;
        public List<VivoxChannelData> channelsToJoin;
        public List<ChannelType> channelsToLeave;
        public VoiceLoginPayload loginPayload;
    }

    [Serializable]
    public class VoiceJoinSubPayload
    {
        public ListeningGroup listeningGroup;
    }

    [Serializable]
    public class VivoxChannelData
    {
        public string accessToken;
        public int channelId;
        public bool isPositional;
    }

    [Serializable]
    public class VivoxAccessTokenPayload
    {
        public string iss;
        public string vxa;
        public string f;
        public string t;
        public string sub;
        public long exp;
        public int vxi;

        /// <summary>
        /// Assigns each parameter to the field of the same name without checking or converting any
        /// value.
        /// </summary>
        public VivoxAccessTokenPayload(string iss, string vxa, string f, string t, string sub, long exp, int vxi)
        {
            this.iss = iss;
            this.vxa = vxa;
            this.f = f;
            this.t = t;
            this.sub = sub;
            this.exp = exp;
            this.vxi = vxi;
        }
    }
}
