using System.Collections;
using Handlers.GameHandlers.PlayerHandlers;

namespace Objects.PlayerRoles.Bloodhaven
{
    public partial class Crow
    {
        /// <summary>The artifact the crow took from the geese; dropped once it corrupts one.</summary>
        private Artifact gooseArtifact;

        /// <summary>The local player's kill button on the HUD.</summary>
        private UICooldownButton killButton => LocalPlayer.KillButtonHandler.UIButton;

        /// <summary>Before a kill goes out, the kill button is aimed only at the players the crow may kill.</summary>
        private void OnKillPreClicked() => killButton.SetupTargetPredicate<PlayableEntity>(KillTargetPredicate);

        /// <summary>On the next frame, corrupts a crow artifact of the room the crow stands in.</summary>
        private IEnumerator CorruptAnyCrowArtifact()
        {
            yield return null;
            var roomHandler = localPlayer != null ? localPlayer.CurrentRoomHandler : null;
            if (roomHandler != null) roomHandler.CorruptAnyCrowArtifact();
        }
    }
}
