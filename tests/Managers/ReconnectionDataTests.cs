/*
 * Round-trips a ReconnectionData snapshot through Serialize and Deserialize and checks that values
 * from each part come back. These parts are the local player, the other players, the game, and the
 * AI entries keyed by group. A part never set must stay null, and Deserialize must return null for
 * null input and for the text "null".
 */
using System.Collections.Generic;
using Assets.Scripts.Managers.ConnectionManagers;
using UnityEngine;
using Xunit;

namespace Tests.Managers
{
    public class ReconnectionDataTests
    {
        [Fact]
        public void ASnapshotComesBackWholeAndNoneComesBackNull()
        {
            // Only some fields of each part are filled; the asserts read one or two of them as a
            // sample that the part came back.
            var data = new ReconnectionData
            {
                IsValid = true,
                ReplicatedTime = 42,
                Local = new LocalPlayerReplicationData { UserId = "me", Role = 3, XPos = "1.5", CurrentLocalTimers = new Dictionary<string, LocalTimerTask[]>() },
                Others = new List<PlayerReplicationData> { new PlayerReplicationData { UserId = "other", IsGhost = true } },
                Game = new GameReplicationData { GameMode = 2, StartRoundTime = "7" },
                AIs = new AIReplicationData
                {
                    AIInfos = new() { ["bots"] = new() { (null, new Vector2(3, -4), 90f, true, 2, new AIEntityPropertiesData("bot", RoleType.Goose, true), null) } }
                },
            };

            ReconnectionData back = ReconnectionData.Deserialize(data.Serialize());

            Assert.True(back.IsValid);
            Assert.Equal(42, back.ReplicatedTime);
            Assert.Equal("me", back.Local.UserId);
            Assert.Equal(3, back.Local.Role);
            Assert.Equal("other", Assert.Single(back.Others).UserId);
            Assert.True(back.Others[0].IsGhost);
            Assert.Equal("7", back.Game.StartRoundTime);
            var bot = Assert.Single(back.AIs.AIInfos["bots"]);
            Assert.Equal(new Vector2(3, -4), bot.worldPosition);
            Assert.Equal(RoleType.Goose, bot.entityPropertiesData.useRole);
            // Sabotages was never assigned, so the round trip must not invent an empty one.
            Assert.Null(back.Sabotages);
            Assert.Null(ReconnectionData.Deserialize(null));
            Assert.Null(ReconnectionData.Deserialize("null"));
        }
    }
}
