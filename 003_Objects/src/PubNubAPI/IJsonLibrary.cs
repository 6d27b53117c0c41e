/*
 * Declares shared enums and interfaces for the PubNub API layer: HTTP methods, include options for
 * metadata queries, grant permission flags, event and message kinds, a pluggable JSON serializer
 * contract, and builder contracts for subscribe and non-subscribe requests.
 */
using System;
using System.Collections.Generic;

namespace PubNubAPI
{
    public enum HTTPMethod
    {
        Get,
        Post,
        Delete,
        Patch
    }

    public enum PNChannelMembersInclude
    {
        PNChannelMembersIncludeCustom,
        PNChannelMembersIncludeUUID,
        PNChannelMembersIncludeUUIDCustom
    }

    public enum PNChannelMetadataInclude
    {
        PNChannelMetadataIncludeCustom
    }

    public enum PNCurrentRequestType
    {
        Heartbeat,
        PresenceHeartbeat,
        Subscribe,
        NonSubscribe
    }

    /// <summary>
    /// Bit flags: PNWrite takes 2 implicitly after PNRead = 1, so every value is a distinct power
    /// of two and flags combine with OR, e.g. PNRead | PNWrite | PNManage = 7.
    /// </summary>
    public enum PNGrantBitMask
    {
        PNRead = 1,
        PNWrite,
        PNManage = 4,
        PNDelete = 8,
        PNCreate = 16,
        PNGet = 32,
        PNUpdate = 64,
        PNJoin = 128
    }

    /// <summary>
    /// Numbered 0 to 7 in PNGrantBitMask order, so each value is its flag's bit position, e.g.
    /// PNManageEnabled = 2 and 1 &lt;&lt; 2 = PNManage.
    /// </summary>
    public enum PNGrantType
    {
        PNReadEnabled,
        PNWriteEnabled,
        PNManageEnabled,
        PNDeleteEnabled,
        PNCreateEnabled,
        PNGetEnabled,
        PNUpdateEnabled,
        PNJoinEnabled
    }

    public enum PNHeartbeatNotificationOption
    {
        None,
        Failures,
        All
    }

    public enum PNLogVerbosity
    {
        NONE,
        BODY
    }

    public enum PNMembershipsInclude
    {
        PNMembershipsIncludeCustom,
        PNMembershipsIncludeChannel,
        PNMembershipsIncludeChannelCustom
    }

    public enum PNMessageActionsEvent
    {
        PNMessageActionsEventAdded,
        PNMessageActionsEventRemoved,
        PNMessageActionsNoneEvent
    }

    public enum PNMessageTypes
    {
        Subscribe,
        Signal,
        Objects,
        MessageActions,
        File
    }

    public enum PNObjectsEvent
    {
        PNObjectsEventSet,
        PNObjectsEventDelete,
        PNObjectsNoneEvent
    }

    public enum PNObjectsEventType
    {
        PNObjectsUUIDEvent,
        PNObjectsChannelEvent,
        PNObjectsMembershipEvent,
        PNObjectsNoneEvent
    }

    /// <summary>
    /// The two Is...Compatible checks test a string's shape before the list or dictionary
    /// Deserialize methods are used.
    /// </summary>
    public interface IJsonLibrary
	{
		bool IsArrayCompatible(string jsonString);

		bool IsDictionaryCompatible(string jsonString);

		string SerializeToJsonString(object objectToSerialize);

		List<object> DeserializeToListOfObject(string jsonString);

		object DeserializeToObject(string jsonString);

		Dictionary<string, object> DeserializeToDictionaryOfObject(string jsonString);
	}

    /// <summary>
    /// Setters return U, so calls chain when U is the builder type.
    /// </summary>
    internal interface IPubNubNonSubscribeBuilder<U>
    {
        U Async();

        U SetChannels(List<string> channels);

        U SetChannelGroups(List<string> channelGroups);
    }

    /// <summary>
    /// Async passes the result as V together with a PNStatus to the callback.
    /// </summary>
    internal interface IPubNubNonSubscribeBuilder<U, V>
    {
        void Async(Action<V, PNStatus> callback);
    }

    /// <summary>
    /// Setters return void here, so unlike the non-subscribe builder, calls do not chain.
    /// </summary>
    internal interface IPubNubSubcribeBuilder<U>
    {
        void Execute();

        void SetChannels(List<string> channels);

        void SetChannelGroups(List<string> channelGroups);
    }
}
