/*
 * Tests CardGameLogic and CardGame in a CardLounge, which provides a game with seats, a local
 * player and Multiplayer.instance's game info, and is disposed by using. Each test drives one
 * public step of the logic: choosing or setting an action, asking what a seat may pick, resolving,
 * stashing, or the delayed win check and game end. It then reads the result from the seats,
 * game.currentAction, the unexplored-card supply and game.logicProcessor.logicActions. Shared
 * state a test changes is put back in finally, and lounge.Errors must stay empty.
 */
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
            // The local seat makes its choice with its cards hidden.
            game.localPlayer.cardsHidden = true;
            try
            {
                EngineLoop.Run(2);
                // Choosing a steal sets the seat's action state and takes one card from the
                // supply, [3, 5, 3] becoming [5, 3]. It also fills game.currentAction for the
                // local player, with no other seat and card index -1.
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
    
        [Fact]
        public void AnActionNeedsAChosenBubbleHiddenCardsAndASeatAtTheTable()
        {
            using var lounge = new CardLounge("choose-room");
            CardGame game = lounge.Game;
            var logic = game.GetComponent<CardGameLogic>();
            bool notFound = false;
            game.ActionNotFound += () => notFound = true;

            // Unselected is refused outright with ArgumentOutOfRangeException. ChooseTrade here
            // leaves the state Unselected, and an action set for an unknown player id raises
            // ActionNotFound.
            Assert.Throws<ArgumentOutOfRangeException>(() => logic.ChooseAction(CardGameLogic.ActionBubble.Unselected));
            logic.ChooseTrade();
            Assert.Equal(CardGameLogic.ActionBubble.Unselected, game.localPlayer.actionState);
            logic.SetAction("stranger", CardGameLogic.ActionBubble.Trade, true);
            Assert.True(notFound);
        }

        [Fact]
        public void EachActionTakesItsCardsFromTheSupplyInItsOrder()
        {
            using var lounge = new CardLounge("supply-room");
            CardGame game = lounge.Game;
            var logic = game.GetComponent<CardGameLogic>();
            var supply = Multiplayer.instance.gameInfo.unexploredCards;
            string lostBy = null;
            // loseCard records the team it is given, so the test can check which team the stash
            // reports.
            ActionEvents.loseCard = (team, action) => lostBy = team;
            // Seat 1 is on the spy team, the team the stash below reports.
            game.players[1].team = "spy";
            supply.AddRange(new[] { 0, 1, 2, 5, 5, 6, 7, 9, 10 });
            try
            {
                // A local helper, shadowing the imported Set, that sets an action for a seat with
                // the third argument true.
                void Set(int seat, CardGameLogic.ActionBubble action) => logic.SetAction(game.players[seat].playerId, action, true);
                // Supply trace: one snitch takes one card ([0,1,2,5,5,6,7,9,10] to
                // [0,1,5,5,6,7,9,10]), and a second snitch plus a trade take two more (to
                // [0,5,5,7,9,10]). The stash takes two (to [0,7,9,10]) and reports seat 1's team.
                // Two surveillances take two more, leaving [0,7].
                Set(0, CardGameLogic.ActionBubble.Snitch);
                Assert.Equal(new[] { 0, 1, 5, 5, 6, 7, 9, 10 }, supply);
                Set(0, CardGameLogic.ActionBubble.Snitch);
                Set(2, CardGameLogic.ActionBubble.Trade);
                Assert.Equal(new[] { 0, 5, 5, 7, 9, 10 }, supply);
                Set(1, CardGameLogic.ActionBubble.Stash);
                Assert.Equal(new[] { 0, 7, 9, 10 }, supply);
                Assert.Equal("spy", lostBy);
                Set(2, CardGameLogic.ActionBubble.Surveillance);
                Set(2, CardGameLogic.ActionBubble.Surveillance);
                Assert.Equal(new[] { 0, 7 }, supply);
                // Seat 2's later actions leave seat 1's action state at Stash.
                Assert.Equal(CardGameLogic.ActionBubble.Stash, game.players[1].actionState);
                Assert.True(lounge.Errors.Count == 0, string.Join("\n", lounge.Errors));
            }
            finally
            {
                supply.Clear();
                ActionEvents.loseCard = null;
            }
        }

        [Fact]
        public void TheHostsWinCheckAndMatchEndWaitForTheirDelayOnTheLoop()
        {
            using var lounge = new CardLounge("end-room");
            CardGame game = lounge.Game;
            var logic = game.GetComponent<CardGameLogic>();
            bool? checkedAsHost = null;
            game.CheckWin += isHost => checkedAsHost = isHost;
            game.localPlayer.keepProcessing = 2;
            game.StartGameTimer();
            Multiplayer.instance.gameInfo.gameResults = new GameResults { victoryTeam = "spy" };
            try
            {
                // The win check waits 0.5 s and the game end 1 s, so nothing has happened by 0.3
                // s. By 0.7 s the check has been raised with true while the logic stays enabled.
                // By 1.2 s the logic is disabled, leaving the room is allowed, and the results are
                // recorded in StatusManager and the match run.
                logic.CheckWinWithDelay(true, true, 0.5f);
                logic.EndGameWithDelay(1f);
                Frames.Wait(0.3f);
                Assert.Null(checkedAsHost);
                Frames.Wait(0.4f);
                Assert.True(checkedAsHost);
                Assert.True(logic.enabled);
                Frames.Wait(0.5f);
                Assert.False(logic.enabled);
                Assert.True(Multiplayer.instance.allowedToLeaveRoom);
                Assert.Same(Multiplayer.instance.gameInfo.gameResults, StatusManager.instance.results.Last());
                Assert.True(MatchDataManager.instance.currentMatchRun.hasGameResults);
            }
            finally
            {
                Multiplayer.instance.gameInfo.gameResults = null;
                Multiplayer.instance.allowedToLeaveRoom = false;
                StatusManager.instance.results.Clear();
                MatchDataManager.instance.currentMatchRun = new MatchRun();
                // Reset along with the other shared statics after the test.
                NpcMaster.protectAuthoritative = false;
            }
        }
    
        /// <summary>
        /// Adds a card of each given color to the seat, hides its cards and returns it, so several
        /// seats can be dealt in one declaration.
        /// </summary>
        static CardGamePlayer Dealt(CardGamePlayer seat, params int[] colors)
        {
            seat.cards.AddRange(colors.Select(c => new Card { color = c }));
            seat.cardsHidden = true;
            return seat;
        }

        [Fact]
        public void ResolvingAStealOrSurveillanceRevealsTheSeatsAndTheHostRecordsWhatItShowed()
        {
            using var lounge = new CardLounge("reveal-room");
            CardGame game = lounge.Game;
            CardGamePlayer me = Dealt(game.players[0], 0, 0), thief = Dealt(game.players[1], 2, 3), spy = Dealt(game.players[2], 1);
            spy.team = "spy";
            // The hook hands each seat straight to its record callback, so each of the two
            // resolves below adds one entry to logicActions.
            CardGame.setupActionUnique = (seat, record) => record(seat);
            try
            {
                game.currentAction = new CardGameAction(CardGameLogic.ActionBubble.Steal, me.playerId, game) { otherPlayerId = thief.playerId, otherCardIndex = 1 };
                game.ResolveAction(false);
                Assert.False(me.cardsHidden);
                Assert.False(thief.cardsHidden);
                Assert.Equal(3, me.other2Cards[thief.playerId]);
                Assert.True(game.TimerRunning);

                // Surveillance of the spy-team seat reveals it and marks it as a spy in the
                // thief's otherSpies.
                game.currentAction = new CardGameAction(CardGameLogic.ActionBubble.Surveillance, thief.playerId, game) { otherPlayerId = spy.playerId };
                game.ResolveAction(false);
                Assert.False(spy.cardsHidden);
                Assert.True(thief.otherSpies[spy.playerId]);
                Assert.Equal(2, game.logicProcessor.logicActions.Count);
                Assert.True(lounge.Errors.Count == 0, string.Join("\n", lounge.Errors));
            }
            finally
            {
                CardGame.setupActionUnique = null;
            }
        }

        [Fact]
        public void ATradeSwapsTheTwoCardsAndGivesAFinishedSeatAnActionBack()
        {
            using var lounge = new CardLounge("trade-room");
            CardGame game = lounge.Game;
            CardGamePlayer me = Dealt(game.players[0], 1, 2), other = Dealt(game.players[1], 3, 4);
            // The other seat has finished with a deck count of 2; the trade brings it down to 1.
            other.state = CardGameLogic.ActionState.Finish;
            other.deckCount = 2;
            // My card 1 (color 2) swaps with the other's card 0 (color 3), giving [1, 3] and [2,
            // 4].
            game.currentAction = new CardGameAction(CardGameLogic.ActionBubble.Trade, me.playerId, game) { otherPlayerId = other.playerId, myCardIndex = 1, otherCardIndex = 0 };
            game.ResolveAction(false);
            Assert.Equal(new[] { 1, 3 }, me.cards.Select(c => c.color));
            Assert.Equal(new[] { 2, 4 }, other.cards.Select(c => c.color));
            Assert.Equal(1, other.deckCount);
            Assert.True(lounge.Errors.Count == 0, string.Join("\n", lounge.Errors));
        }
    
        [Fact]
        public void ASeatPicksOnlyWhatItsStepAndActionAllow()
        {
            using var lounge = new CardLounge("pick-room");
            CardGame game = lounge.Game;
            var logic = game.GetComponent<CardGameLogic>();
            CardGamePlayer me = game.localPlayer, other = game.players[1];
            // Card 0 is a plain color-1 card and card 1 is a Blank.
            me.cards.AddRange(new[] { new Card { color = 1 }, new Card { type = (int)Card.CardType.Blank } });

            // While choosing a player for a stash, only my own seat with no card (-1) is allowed.
            me.state = CardGameLogic.ActionState.ChoosePlayer;
            me.actionState = CardGameLogic.ActionBubble.Stash;
            Assert.True(logic.CanSelectActionCard(me.playerId, -1));
            Assert.False(logic.CanSelectActionCard(me.playerId, 0));
            Assert.False(logic.CanSelectActionCard(other.playerId, -1));
            Assert.False(logic.CanSelectActionCard("stranger", -1));

            // Choosing my own card for a trade allows the color card but not the Blank. A steal
            // allows neither index in either step, and hidden cards refuse the trade pick.
            me.state = CardGameLogic.ActionState.ChooseOwnCard;
            me.actionState = CardGameLogic.ActionBubble.Trade;
            Assert.True(logic.CanSelectActionCard(me.playerId, 0));
            Assert.False(logic.CanSelectActionCard(me.playerId, 1));
            me.actionState = CardGameLogic.ActionBubble.Steal;
            Assert.False(logic.CanSelectActionCard(me.playerId, 0));
            Assert.False(logic.CanSelectActionCard(me.playerId, -1));
            me.state = CardGameLogic.ActionState.ChoosePlayer;
            Assert.False(logic.CanSelectActionCard(me.playerId, -1));
            me.state = CardGameLogic.ActionState.ChooseOwnCard;
            me.actionState = CardGameLogic.ActionBubble.Trade;
            me.cardsHidden = true;
            Assert.False(logic.CanSelectActionCard(me.playerId, 0));
            me.cardsHidden = false;

            // A framed seat makes player picks impossible and refuses the card as well; the Start
            // state refuses it too.
            other.framedPlayers = 1;
            Assert.False(logic.CanSelectActionPlayer());
            Assert.False(logic.CanSelectActionCard(me.playerId, 0));
            other.framedPlayers = 0;
            me.state = CardGameLogic.ActionState.Start;
            Assert.False(logic.CanSelectActionCard(me.playerId, 0));
        }

        [Fact]
        public void APickPassesOverTheEmptySlotsAndRefusesOnlyTheCardAFilledSlotHolds()
        {
            using var lounge = new CardLounge("slot-room");
            CardGame game = lounge.Game;
            var logic = game.GetComponent<CardGameLogic>();
            CardGamePlayer me = game.localPlayer, other = game.players[1];
            other.cards.AddRange(new[] { new Card { color = 1 }, new Card { color = 2 } });
            me.state = CardGameLogic.ActionState.ChooseOwnCard;
            other.state = CardGameLogic.ActionState.ChooseOtherCard;
            other.actionState = CardGameLogic.ActionBubble.Trade;

            // Both seats' slots are fresh, with nothing in them yet.
            Assert.True(logic.CanSelectActionCard(other.playerId, 0));
            // My slot 0 holds a trade using my card 1, so the other seat's card 1 is refused while
            // card 0 still passes. Once the other's slot 1 holds a trade naming card 0, card 0 is
            // refused too.
            me.posActionArray[0] = new CardGameAction(CardGameLogic.ActionBubble.Trade, me.playerId, game) { myCardIndex = 1 };
            Assert.False(logic.CanSelectActionCard(other.playerId, 1));
            Assert.True(logic.CanSelectActionCard(other.playerId, 0));
            other.posActionArray[1] = new CardGameAction(CardGameLogic.ActionBubble.Trade, other.playerId, game) { otherCardIndex = 0 };
            Assert.False(logic.CanSelectActionCard(other.playerId, 0));

            // A stash of my own with no card (-1) passes over my empty slot too, and a slot holding it already refuses it.
            me.actionState = CardGameLogic.ActionBubble.Stash;
            // Two fresh, empty slots for my seat.
            me.posActionArray = new CardGameAction[2];
            Assert.True(logic.CanSelectActionCard(me.playerId, -1));
            me.posActionArray[0] = new CardGameAction(CardGameLogic.ActionBubble.Stash, me.playerId, game) { myCardIndex = -1 };
            Assert.False(logic.CanSelectActionCard(me.playerId, -1));
        }

        [Fact]
        public void AStashChosenAtTheStartIsPutAsideAndTheNextRoundPlaysIt()
        {
            using var lounge = new CardLounge("stash-room");
            CardGame game = lounge.Game;
            var logic = game.GetComponent<CardGameLogic>();
            CardGamePlayer me = game.localPlayer, other = game.players[1];
            me.actionState = CardGameLogic.ActionBubble.Stash;
            // A stash naming the other seat goes into my stashingActions instead of resolving.
            logic.NextActionState(new CardGameAction(CardGameLogic.ActionBubble.Stash, me.playerId, game) { otherPlayerId = other.playerId });
            CardGameAction stashed = Assert.Single(me.stashingActions);
            Assert.Equal(other.playerId, stashed.otherPlayerId);

            // The next game-state update plays the stash: the list empties, my action state
            // returns to Unselected and one Stash action is logged.
            logic.UpdateGameState();
            Assert.Empty(me.stashingActions);
            Assert.Equal(CardGameLogic.ActionBubble.Unselected, me.actionState);
            Assert.Equal((int)CardGameLogic.ActionBubble.Stash, Assert.Single(game.logicProcessor.logicActions).type);
            Assert.True(lounge.Errors.Count == 0, string.Join("\n", lounge.Errors));
        }
    }
}
