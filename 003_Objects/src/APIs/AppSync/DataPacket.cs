/*
 * Plain serializable classes that give the shapes of sync packets: a raw name-and-text pair, a
 * sender with a nested payload of acceptance flag, status, message and timestamp, and smaller
 * shapes for string payloads, friend-request replies and chat messages.
 */
using System;
using UnityEngine;
using System.Reflection;

namespace APIs.AppSync
{
	[Serializable]
	[Obfuscation(Exclude = true)]
	public class DataPacketRaw
    {
		public string name;
		/// <summary>
		/// Holds the payload as text, unlike DataPacket.data, which is a typed object.
		/// </summary>
		public string data;
    }

	[Serializable]
	[Obfuscation(Exclude = true)]
	public partial class DataPacket
    {
		public string senderId;
		public DataPacketObject data;
    }

	[Serializable]
	[Obfuscation(Exclude = true)]
	public partial class DataPacketObject
    {
		public bool accepted;
		public DataPacketStatusObject status;
		public string message;
		public long timestamp;
	}

	[Serializable]
	[Obfuscation(Exclude = true)]
	public class DataPacketStatusObject
    {
		public byte status;
		public int allowState;
		public long lastUpdated;

        //room data
		public string roomCode;
		public string roomLanguage;
		public string mapName;
		public bool denyRoomJoin;
	}

	[Serializable]
	[Obfuscation(Exclude = true)]
	public class DataPacketString
    {
		public string senderId;
		public string data;
    }

	[Serializable]
	[Obfuscation(Exclude = true)]
	public class AcceptFriendRequest
    {
		public bool accepted;
		/// <summary>
		/// Uses the same status type as DataPacketObject.status, so both carry room data.
		/// </summary>
		public DataPacketStatusObject status;
	}

	[Serializable]
	[Obfuscation(Exclude = true)]
	public class ChatMessage
    {
		public string message;
		public long timestamp;
	}
}
