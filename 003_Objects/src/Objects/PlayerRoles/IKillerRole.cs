/*
 * Contract for a role that can kill: a predicate that decides valid targets, and the role's kill
 * UIButton.
 */
using Handlers.GameHandlers.PlayerHandlers;

namespace Objects.PlayerRoles;

public interface IKillerRole
{
    bool KillTargetPredicate(PlayableEntity target);

    UIButton GetKillButton();
}
