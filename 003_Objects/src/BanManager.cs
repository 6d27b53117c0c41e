/*
 * Static helpers that write ban state for the signed-in user through AmazonClient, plus two flags
 * for rooms that failed by ban or block. Each check returns false without writing when no user or
 * session is loaded, and true once the update request is issued, without waiting for its result.
 */
using Beebyte.Obfuscator;
using ExitGames.Client.Photon;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.UI;
using TMPro;
using System.Runtime.CompilerServices;
using Objects;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

[System.Reflection.Obfuscation(Exclude = false)]
[ReplaceLiteralsWithName]
public static class BanManager {
	public static bool RoomFailedForBan;
	public static bool RoomFailedForBlock;
#region Temp Ban Messages
	[MethodImpl(MethodImplOptions.AggressiveInlining), ObfuscateLiterals]
	private static void OnOperationResponse(OperationResponse operation) {
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining), ObfuscateLiterals]
	private static void HandleBanned(long timeRemaining) {
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining), ObfuscateLiterals]
	private static void HandleBlock() {
	}

#endregion
	
	[MethodImpl(MethodImplOptions.AggressiveInlining), ObfuscateLiterals]
	public static void Maim() {
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining), ObfuscateLiterals]
	internal static bool CheckCrossPlatform(bool applyBan = false, bool removeBan = false) {
		User user = AmazonClient.Instance.User;
		Session session = AmazonClient.Instance.Session;

		if (user == null || session == null)
			return false;

		// Matches a non-banned record for this uuid on one OS and sets it banned under the other:
		// applyBan true matches Windows and writes WebGL, false matches WebGL and writes Windows.
		AmazonClient.Instance.BanUserCrossPlatformMapping.updateOne(new JObject(
			new JProperty("uuid", user.uuid),
			new JProperty("isBanned", false),
			new JProperty("OS", applyBan ? "Windows" : "WebGL")),
			new JObject(new JProperty("isBanned", true), new JProperty("OS", applyBan ? "WebGL" : "Windows")));
		// True means only that the request was sent.
		return true;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining), ObfuscateLiterals]
	internal static bool CheckWindows(bool applyBan = false, bool removeBan = false) {
		User user = AmazonClient.Instance.User;
		Session session = AmazonClient.Instance.Session;

		if (user == null || session == null)
			return false;
		
		// Writes isBanned equal to applyBan on the user's record by _id, so a call with the
		// defaults clears the flag.
		AmazonClient.Instance.User.updateOne(
			new JObject(
				new JProperty("_id", user._id)),
			new JObject(new JProperty("isBanned", applyBan)));

		return true;
	}
}
