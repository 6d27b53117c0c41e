// Stand-in for the Photon client with no server (ExitGames.Client.Photon): the protocol's messages and settings.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Message and settings types with no network code: events and operation responses are
    /// byte-keyed parameter tables where a missing key reads as null (an event's sender as -1), and
    /// SendOptions.Reliability reads true only for Reliable delivery, so ReliableUnsequenced reads
    /// false.
    /// </summary>
    public enum DebugLevel : byte { OFF = 0, ERROR = 1, WARNING = 2, INFO = 3, ALL = 5 }

    public enum ConnectionProtocol : byte { Udp = 0, Tcp = 1, WebSocket = 4, WebSocketSecure = 5 }

    public enum SerializationProtocol { GpBinaryV16, GpBinaryV18 }

    public enum DeliveryMode { Unreliable, Reliable, UnreliableUnsequenced, ReliableUnsequenced }

    public struct SendOptions
    {
        public static readonly SendOptions SendReliable = new SendOptions { Reliability = true };
        public static readonly SendOptions SendUnreliable = new SendOptions { Reliability = false };

        public DeliveryMode DeliveryMode;
        public bool Encrypt;
        public byte Channel;

        public bool Reliability
        {
            get { return DeliveryMode == DeliveryMode.Reliable; }
            set { DeliveryMode = value ? DeliveryMode.Reliable : DeliveryMode.Unreliable; }
        }
    }

    /// <summary>An event as it reaches a client: its code, sender and content.</summary>
    public class EventData
    {
        public const byte SenderKey = 254, CustomDataKey = 245;

        public byte Code;
        public readonly Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

        public object this[byte key]
        {
            get { return Parameters.TryGetValue(key, out var value) ? value : null; }
            set { Parameters[key] = value; }
        }

        public int Sender { get { return this[SenderKey] is int sender ? sender : -1; } }

        public object CustomData { get { return this[CustomDataKey]; } }
    }

    /// <summary>The answer to an operation: its code, return code, message and values.</summary>
    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

        public object this[byte parameterCode]
        {
            get { return Parameters.TryGetValue(parameterCode, out var value) ? value : null; }
            set { Parameters[parameterCode] = value; }
        }

        public override string ToString() { return "OperationResponse " + OperationCode + ": ReturnCode: " + ReturnCode + "."; }
    }

    /// <summary>The connection's transport settings; operations are answered by its owner on this machine.</summary>
    public class PhotonPeer
    {
        public ConnectionProtocol TransportProtocol { get; set; }
        public SerializationProtocol SerializationProtocolType { get; set; } = SerializationProtocol.GpBinaryV18;
        public DebugLevel DebugOut { get; set; } = DebugLevel.ERROR;
    }
}
