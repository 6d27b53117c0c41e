using System;
using System.Linq;
using Photon.Pun;
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class CardGameLogicTests
    {
        [Fact]
        public void TheHostSetsTheStealAChoosingSeatPicksAndTakesItsCardFromTheSupply()
        {
            using var lounge = new CardLounge("steal-room");
            CardGame game = lounge.Game;
            var logic = game.GetComponent<CardGameLogic>();
            Multiplayer.instance.gameInfo.unexploredCards.AddRange(new[] { 3, 5, 3 });
            game.localPlayer.cardsHidden = true;
            try
            {
                EngineLoop.Run(2);
                logic.ChooseSteal();
                Assert.Equal(CardGameLogic.ActionBubble.Steal, game.localPlayer.actionState);
                Assert.Equal(new[] { 5, 3 }, Multiplayer.instance.gameInfo.unexploredCards);
                Assert.Equal((int)CardGameLogic.ActionBubble.Steal, game.currentAction.type);
                Assert.Equal(game.localPlayer.playerId, game.currentAction.myPlayerId);
                Assert.Null(game.currentAction.otherPlayerId);
                Assert.Equal(-1, game.currentAction.otherCardIndex);
                Assert.True(lounge.Errors.Count == 0, string.Join("\n", lounge.Errors));
            }
            finally
            {
                Multiplayer.instance.gameInfo.unexploredCards.Clear();
            }
        }
    }
}
