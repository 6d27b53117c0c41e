/*
 * Checks that the god activated at index 0 and made mad through playPeeMad has its animator's
 * isMad flag set, and that SetActiveGodToMad(false) clears it again.
 */
using Handlers.GameHandlers;
using Tests.TopLevel;
using UnityEngine;
using Xunit;

namespace Tests.Handlers
{
    public class PooAndPeeGodHandlerTests
    {
        [Fact]
        public void TheShownGodMadeMadIsCalmedAgainByTheReset()
        {
            using var stage = new LocalPlayerStage("god-room");
            var god = UIParts.Prefab<PooAndPeeGodHandler>("god");
            try
            {
                var animator = (Animator)Fields.Get(god, "peetatoAnimator");
                god.ActivateGod(0);
                god.playPeeMad();
                Assert.True(animator.GetBool("isMad"));

                god.SetActiveGodToMad(false);
                Assert.False(animator.GetBool("isMad"));
            }
            finally
            {
                // The god is destroyed even if an assertion fails; the stage is disposed by its
                // using declaration.
                Object.DestroyImmediate(god.gameObject);
            }
        }
    }
}
