/*
 * Opens a ModeGame in Fowl Play, deals an FPGoose and submits its private notes button twice,
 * checking that the mode's notes panel opens with a title containing "CHICKEN" and then closes.
 * Any exceptions the game caught are joined into the failure message.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Managers.GameManagers;
using Objects.PlayerRoles.FowlPlay;
using Tests.Modes;
using Xunit;
using static Tests.Fields;

namespace Tests.Roles
{
    public class FPGooseTests
    {
        [Fact]
        public void AFowlPlayGoosesNotesButtonOpensTheModesNotesPanelAndAPressAgainClosesIt()
        {
            using var game = new ModeGame(EGameMode.FowlPlay);
            var notes = (UIButton)Get(game.Deal<FPGoose>(RoleType.FPGoose), "notesButton");
            FowlPlayNotesHandler panel = ((FowlPlayManager)game.Mode).notesHandler;
            Assert.False(panel.gameObject.activeSelf);

            notes.GetButton().OnSubmit(null);
            Assert.True(panel.gameObject.activeSelf);
            Assert.Contains("CHICKEN", ((TMPro.TMP_Text)Get(panel, "title")).text);

            notes.GetButton().OnSubmit(null);
            Assert.False(panel.gameObject.activeSelf);
            Assert.True(game.Exceptions.Count == 0, string.Join("\n", game.Exceptions));
        }
    }
}
