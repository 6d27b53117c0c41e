using System.Collections.Generic;
using System.Linq;
using Photon.Pun;

/// <summary>
/// The lounge's network: whether it runs on Steam, the room's members and bots, and the local member.
/// </summary>
public class CsNetworkManager
{
	public class PublicInfo
	{
		public string user_id;

		public string user_name;

		public int colorId;

		public string m_sUserName => this.user_name;
	}

	public class MemberPlayer
	{
		public PublicInfo m_oPublicInfo;
	}

	public const string bot_name = "Bot";

	public static CsNetworkManager instance { get; } = new CsNetworkManager();

	/// <summary>The bots' figures, by the id of the seat each plays.</summary>
	public static readonly Dictionary<string, CardGame.Frame> bot_references = new Dictionary<string, CardGame.Frame>();

	public static bool steam => SteamManager.Initialized;

	public static int sessionMembers => PhotonNetwork.CurrentRoom?.PlayerCount ?? 0;

	/// <summary>The room's members as everyone sees them, the colour being the member's place.</summary>
	public static List<PublicInfo> room_public_info => PhotonNetwork.PlayerList
		.Select(p => new PublicInfo { user_id = p.UserId, user_name = p.NickName, colorId = p.ActorNumber - 1 })
		.ToList();

	public static MemberPlayer local_member_player => new MemberPlayer
	{
		m_oPublicInfo = new PublicInfo { user_id = PhotonNetwork.LocalPlayer?.UserId, user_name = PhotonNetwork.LocalPlayer?.UserId }
	};

	public int no_of_players_connected() => sessionMembers;
}
