/*
 * Checks the death stinger splash. Starting it activates the splash, hides the hover description
 * panel, and writes the killer's team name with Team added and the victim's name. It then fades
 * the victim text and the backdrop alpha in and back out, and deactivates itself. The hover and
 * lobby handlers are created first because the splash reaches them through the shared
 * GlobalVariables.localHoverDescriptionsHandler and LobbyHandler.instance references. Finally
 * clears both references and the DeathStinger message state.
 */
using Handlers.LobbyHandlers;
using TMPro;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Handlers
{
    public class DeathStingerSplashTests
    {
        [Fact]
        public void TheStingerNamesTheKillersTeamAndTheVictimFadesInThenOutAndHidesItself()
        {
            var hover = new GameObject("hover").AddComponent<HoverDescriptionsHandler>();
            hover.descriptionPanel = new GameObject("description");
            new GameObject("lobby").AddComponent<LobbyHandler>();
            var splash = UIParts.Prefab<DeathStingerSplash>("death stinger");
            // The backdrop object gets a SpriteRenderer here, and the fade checks read the _Alpha
            // float on its material.
            var backDrop = ((GameObject)Get(splash, "backDrop")).AddComponent<SpriteRenderer>();
            var killer = (TextMeshPro)Get(splash, "killerName");
            var victim = (TextMeshPro)Get(splash, "victimName");
            try
            {
                splash.StartDeathStinger(0, Color.red, Color.blue, "Red", "Gerald");
                Assert.True(splash.gameObject.activeSelf);
                Assert.False(hover.descriptionPanel.activeSelf);
                Assert.Equal("Red Team", killer.text);
                Assert.Equal("Gerald", victim.text);
                Assert.Equal(0f, victim.color.a);

                // At 1.25 s, both the victim text alpha and the backdrop _Alpha are near half.
                Frames.Wait(1.25f);
                Assert.InRange(victim.color.a, 0.4f, 0.6f);
                Assert.InRange(backDrop.material.GetFloat("_Alpha"), 0.4f, 0.6f);
                // By 2.85 s in total, the DeathStinger message is active and the victim text is
                // almost fully opaque.
                Frames.Wait(1.6f);
                Assert.True(MessageManager.IsMessageActive(Message.GameState.DeathStinger));
                Assert.InRange(victim.color.a, 0.9f, 1f);
                // By about 5.95 s, the splash has deactivated itself and the backdrop _Alpha is
                // back near zero.
                Frames.Wait(3.1f);
                Assert.False(splash.gameObject.activeSelf);
                Assert.InRange(backDrop.material.GetFloat("_Alpha"), 0f, 0.1f);
            }
            finally
            {
                MessageManager.ChangeMessageState(Message.GameState.DeathStinger, false);
                GlobalVariables.localHoverDescriptionsHandler = null;
                LobbyHandler.instance = null;
            }
        }
    }
}
