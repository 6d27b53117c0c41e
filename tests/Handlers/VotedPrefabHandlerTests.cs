/*
 * Checks that a VotedPrefabHandler, once its object is activated, colours its eyes image with the
 * colour of the voter it finds through voterId in the static entity registry. The finally block
 * removes the registry entry and destroys both objects.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.VotingHandlers;
using Objects;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Handlers
{
    public class VotedPrefabHandlerTests
    {
        [Fact]
        public void AShownVoteTakesItsVotersColour()
        {
            var voter = new GameObject("voter").AddComponent<PlayerController>();
            voter.SetColor(3);
            PlayableEntity.PlayableEntities["voter-1"] = voter;
            var go = new GameObject("vote");
            // The object stays inactive until eyes and voterId are set, so the handler's
            // activation work sees both.
            go.SetActive(false);
            var vote = go.AddComponent<VotedPrefabHandler>();
            vote.eyes = go.AddComponent<Image>();
            vote.voterId = "voter-1";
            try
            {
                go.SetActive(true);
                // One frame is run for the handler's activation work before the colour is read.
                EngineLoop.Run(1);
                Assert.Equal(PlayerColor.GetColor(3), vote.eyes.color);
            }
            finally
            {
                PlayableEntity.PlayableEntities.Remove("voter-1");
                Object.DestroyImmediate(go);
                Object.DestroyImmediate(voter.gameObject);
            }
        }
    }
}
