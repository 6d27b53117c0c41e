/*
 * Checks GameManager's static vote counting and winner rule on hand-made inputs. It also checks
 * that RoomManager.StartGame puts the chosen region in the room's properties, and that the chosen
 * map maps to its scene name. The room test works on inactive Unity objects with callbacks off,
 * and destroys everything it created in a finally.
 */
using System.Collections.Generic;
using System.Linq;
using Managers;
using Managers.GameManagers;
using Photon.Pun;
using UnityEngine;
using Xunit;
using static Managers.GameManagers.GameManager;

namespace Tests.Match
{
    /// <summary>The rules the match rests on: the vote's count, who wins, and what the room made for the game carries.</summary>
    public class MatchRulesTests
    {
        /// <summary>
        /// Each "voter&gt;voted" string becomes one dictionary entry. "b&gt;" yields an empty
        /// target, which stands for a skip. A repeated voter makes ToDictionary throw.
        /// </summary>
        static Dictionary<string, string> Votes(params string[] voterVoted) =>
            voterVoted.Select(vote => vote.Split('>')).ToDictionary(vote => vote[0], vote => vote[1]);

        [Fact]
        public void TheVoteEjectsThePlayerVotedMostOnlyWhenAheadOfEveryOtherAndOfTheSkips()
        {
            // b has two votes against one for a, so b is ejected.
            Assert.Equal("b", CountVotes(Votes("a>b", "c>b", "b>a")));
            // A 1–1 tie ejects no one.
            Assert.Null(CountVotes(Votes("a>b", "b>a")));
            // One vote for b against one skip is a tie with the skips, so no one is ejected.
            Assert.Null(CountVotes(Votes("a>b", "b>")));
            Assert.Null(CountVotes(Votes()));
        }

        [Fact]
        public void TheGeeseWinOnceNoDuckLivesAndTheDucksOnceTheyAreAsManyAsAllTheOthers()
        {
            Assert.Equal(RoleType.Goose, WinningSide(new[] { RoleType.Goose, RoleType.Dodo }));
            Assert.Equal(RoleType.None, WinningSide(new[] { RoleType.Duck, RoleType.Goose, RoleType.Goose }));
            // Duck and Assassin count together as 2 against Goose and Dodo's 2; being equal in
            // number is enough for the ducks.
            Assert.Equal(RoleType.Duck, WinningSide(new[] { RoleType.Duck, RoleType.Assassin, RoleType.Goose, RoleType.Dodo }));
        }

        [Fact]
        public void ARoomMadeForTheGameCarriesItsMapAndRegionAndItsMapNamesTheSceneToLoad()
        {
            var go = Frames.Inactive("main");
            var main = go.AddComponent<MainManager>();
            main.debugSettings = ScriptableObject.CreateInstance<DebugSettingsSetup>();
            // Its callbacks stay off, so joining loads no scene here.
            main.roomManager = Frames.Inactive("rooms").AddComponent<RoomManager>();
            go.SetActive(true);
            GameCreator.Instance.CreateHandler.LocationIndex = (int)EMap.Basement;
            // The region set for the new game is "us" while the client connects to "eu"; the room
            // must carry the chosen region, not the connected one.
            GameCreator.Instance.CreateHandler.CreateGameRegion = "us";
            PhotonNetwork.ConnectToRegion("eu");
            try
            {
                main.roomManager.StartGame();
                // With the room callbacks off, the room is cached here by hand, so GetCurrentMap
                // can read it.
                main.roomManager.cachedRoom = PhotonNetwork.CurrentRoom;
                Assert.Equal("us", PhotonNetwork.CurrentRoom.CustomProperties[APIs.Photon.Constants.RoomPropertyKeys.Region]);
                Assert.Equal(EMap.Basement, main.GetCurrentMap());
                Assert.Equal("GameScene_Basement", Extensions.MapToScene(main.GetCurrentMap()));
            }
            finally
            {
                PhotonNetwork.Disconnect();
                // Every object created here is destroyed even on failure, so none of it outlasts
                // the test.
                foreach (var obj in new Object[] { go, main.roomManager.gameObject, GameCreator.Instance.gameObject }) Object.DestroyImmediate(obj);
            }
        }
    }
}
