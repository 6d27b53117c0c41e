using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.VotingHandlers;
using Managers;
using Objects;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.Handlers
{
    public class VotedPrefabHandlerTests
    {
        [Fact]
        public void AShownVoteTakesItsVotersColour()
        {
            var voter = new GameObject("voter").AddComponent<PlayerController>();
            Set(voter, "id", "voter-1");
            voter.SetColor(3);
            PlayerManager.Instance.AddPlayer(PhotonNetwork.LocalPlayer, voter);
            var go = new GameObject("vote");
            go.SetActive(false);
            var vote = go.AddComponent<VotedPrefabHandler>();
            vote.eyes = go.AddComponent<Image>();
            vote.voterId = "voter-1";
            try
            {
                go.SetActive(true);
                EngineLoop.Run(1);
                Assert.Equal(PlayerColor.GetColor(3), vote.eyes.color);
            }
            finally
            {
                PlayerManager.Instance.AllPlayers.Remove(PhotonNetwork.LocalPlayer);
                Object.DestroyImmediate(go);
                Object.DestroyImmediate(voter.gameObject);
            }
        }
    }
}
