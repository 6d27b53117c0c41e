/*
 * Declares no members of its own, so this mode uses only the base setup's settings.
 */
namespace Handlers.GameHandlers;

public class GameModeSetup_HO : GameModeSetup
{
}
