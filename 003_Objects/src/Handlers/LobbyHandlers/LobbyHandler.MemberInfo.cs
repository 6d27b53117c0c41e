using System.Collections.Generic;
using System.Linq;
using Photon.Pun;

namespace Handlers.LobbyHandlers
{
    /// <summary>A lobby member's name and the team (a TeamColor name) it plays for.</summary>
    public class LobbyMemberInfo
    {
        public string name;
        public string team;
    }

    public partial class LobbyHandler
    {
        /// <summary>The room property that holds a member's team.</summary>
        public const string TEAM_PROPERTY = "team";

        public static LobbyHandler instance;

        private void Awake() => instance = this;

        /// <summary>The name and team of every player in the room.</summary>
        public List<LobbyMemberInfo> GetInfoFromMembers() =>
            PhotonNetwork.PlayerList.Select(player => new LobbyMemberInfo
            {
                name = player.NickName,
                team = player.CustomProperties.ContainsKey(TEAM_PROPERTY) ? player.CustomProperties[TEAM_PROPERTY] as string : null
            }).ToList();
    }
}
