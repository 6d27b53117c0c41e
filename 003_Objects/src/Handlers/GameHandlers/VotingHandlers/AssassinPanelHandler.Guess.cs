using System;

namespace Handlers.GameHandlers.VotingHandlers;

public partial class AssassinPanelHandler
{
	/// <summary>Raised when the assassin picks the role they guess for the player, with that player and the role.</summary>
	public event Action<string, RoleType> RoleGuessed;

	public RoleType guessedRole;

	/// <summary>The assassin picked a role for the player they guess: the guess is made and guessing ends.</summary>
	public void GuessRoleSelected(int role)
	{
		guessedRole = (RoleType)role;
		isGuessing = false;
		RoleGuessed?.Invoke(playerGuessed, guessedRole);
	}
}
