/*
 * Holds Vivox-specific voice chat types inside one static class: an event enum that includes
 * SET_TRANSMISSION, transmission and channel enums, and serializable payload classes. A
 * VivoxLoginPayload seeds a VivoxServer, which later recognizes payloads sharing its issuer and
 * domain. VoiceServers keeps those servers in a string-keyed map. VivoxChannel3DProperties
 * converts to and from a string dictionary under four fixed keys. VivoxJoinPayload bundles those
 * properties with channels to join, channel types to leave and the login payload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class VivoxEventTypes
{
    [Serializable]
    public enum VivoxEventType
    {
        LOGIN,
        JOIN_CHANNEL,
        JOIN_SUB_CHANNELS,
        LEAVE_ALL_CHANNELS,
        ECHO_CHANNEL,
        SET_TRANSMISSION,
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
    public class ListeningGroup
    {
        /// <summary>
        /// Initialized empty, so neither list is null on a fresh instance.
        /// </summary>
        public List<int> publicGroup = new List<int>();
        public List<int> globalGroup = new List<int>();
    }

    [Serializable]
    public class VivoxLoginPayload
    {
        public string server;
        public string domain;
        public string issuer;
        public string loginToken;

        public VivoxLoginPayload(string server, string domain, string issuer, string loginToken)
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
        /// Reads only the keys that are present; a missing key leaves its field at 0. For example,
        /// {"AudioFadeModel": "1"} sets audioFadeModel to 1 and nothing else. Malformed text makes
        /// the matching Parse call throw, and the float is parsed with the current culture.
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
        /// Emits every field under the key names the dictionary constructor looks for, so the two
        /// round-trip through strings.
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
        /// Left uninitialized, so each field is null until set or deserialized.
        /// </summary>
        public VivoxChannel3DProperties properties;
        public List<VivoxChannelData> channelsToJoin;
        public List<ChannelType> channelsToLeave;
        public VivoxLoginPayload loginPayload;
    }

    [Serializable]
    public class VivoxJoinSubPayload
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
        /// Stores each argument in its same-named field unchanged.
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

    [Serializable]
    public class VoiceServers
    {
        /// <summary>
        /// Created empty. Dictionary.Add throws on a key already present, while the indexer
        /// replaces the existing server.
        /// </summary>
        public Dictionary<string, VivoxServer> servers = new Dictionary<string, VivoxServer>();
    }

    [Serializable]
    public class VivoxServer
    {
        public string server;
        public string issuer;
        public string domain;
        public string secret;
        public string user;
        public string password;

        /// <summary>
        /// Takes server, issuer and domain from the payload; the login token is dropped, and
        /// secret, user and password remain null.
        /// </summary>
        public VivoxServer(VivoxLoginPayload payload)
        {
            this.server = payload.server;
            this.issuer = payload.issuer;
            this.domain = payload.domain;
        }

        /// <summary>
        /// Compares only issuer and domain, so payloads pointing at different server values still
        /// match when those two agree.
        /// </summary>
        public bool IsUsingThisServer(VivoxLoginPayload payload)
        {
            return payload.issuer == issuer && payload.domain == domain;
        }
    }
}
