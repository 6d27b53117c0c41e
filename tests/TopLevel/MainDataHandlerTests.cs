using System.Collections.Generic;
using System.Linq;
using Managers;
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class MainDataHandlerTests
    {
        const string GGD = "{\"getGGD\":{\"user\":{\"xpBoostRate\":2,\"tutorial\":{\"tutorialState\":2},\"userUnlockables\":{\"items\":[{\"item\":{\"id\":\"hat7\"}}]}}," +
                           "\"items\":[{\"id\":\"12\"}],\"globalIncreasedSilverRate\":3,\"validPetOfTheWeek\":{\"petId\":\"pet1\",\"active\":true}}}";

        static Dictionary<string, string> Answers(bool banned) => new Dictionary<string, string>
        {
            ["getUserUuid"] = "{\"uid\":\"U1\"}",
            ["getBanStatus"] = banned ? "{\"isBanned\":true,\"banType\":\"IPADDRESS\"}" : "{\"isBanned\":false}",
            ["getGGD"] = GGD,
            ["getMenuThemes"] = "{}",
            ["getUnlockableLoadout"] = "{\"hat\":\"hat7\"}",
            ["getTutorialStatus"] = "{\"tutorialState\":2}",
            ["setTutorialStatus"] = "{}",
        };

        static void CleanUp(MainDataHandler data)
        {
            if (data != null) Object.DestroyImmediate(data.gameObject);
            PlayerPrefs.DeleteKey(PrefKeys.TUTORIAL_STATE);
            PopupManager.Press(1);
            Clippy.currentTutorialState = EClippyTutorialState.None;
        }

        [Fact]
        public void ASignedInPlayerIsCheckedForABanAndTheirGameDataIsLoadedOnStart()
        {
            using var backend = new ServicesBackend(Answers(false));
            var data = new GameObject("data").AddComponent<MainDataHandler>();
            var unlockables = data.GetComponent<UnlockablesManager>();
            try
            {
                Assert.True(ServicesBackend.RunUntil(() => data.GetComponent<UnlockablesManager>()?.loadout.Count > 0));
                unlockables = data.GetComponent<UnlockablesManager>();
                Assert.Equal(new[] { "getUserUuid", "getBanStatus", "getGGD", "getMenuThemes", "getUnlockableLoadout" }, backend.Calls.Select(c => c.operation));
                Assert.Equal(2, data.xpBoostRate);
                Assert.Equal("pet1", data.petOfTheWeek.petId);
                Assert.Equal(3, data.globalSilverRateModifier);
                Assert.True(unlockables.IsGGDAssetOwned("hat7"));
                Assert.Contains("12", unlockables.unlockableDataIds);
                Assert.Equal("hat7", unlockables.loadout["hat"]);
                Assert.Equal((int)EClippyTutorialState.MenuTutorial, PlayerPrefs.GetInt(PrefKeys.TUTORIAL_STATE));
            }
            finally { CleanUp(data); }
        }

        [Fact]
        public void ABannedPlayerIsToldWhyAndSentToTheTitleWithoutLoadingTheirData()
        {
            using var backend = new ServicesBackend(Answers(true));
            var data = new GameObject("data").AddComponent<MainDataHandler>();
            try
            {
                Assert.True(ServicesBackend.RunUntil(() => PopupManager.Current != null));
                Assert.Contains("device_banned.banned_ipaddress", PopupManager.Current.text);
                // The ban check's answer comes back off the player loop: the popup shows just before the title is asked for.
                Assert.True(ServicesBackend.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == SceneNames.Title));
                Assert.DoesNotContain(backend.Calls, c => c.operation == "getGGD");
                Assert.Equal(0, data == null ? 0 : data.xpBoostRate);
            }
            finally { CleanUp(data); }
        }

        [Fact]
        public void TheTutorialOnlyMovesForwardAndAFlightPassIsLoadedWithItsRewardsByLevel()
        {
            using var backend = new ServicesBackend(Answers(false));
            var data = new GameObject("data").AddComponent<MainDataHandler>();
            try
            {
                Assert.True(ServicesBackend.RunUntil(() => data.GetComponent<UnlockablesManager>()?.loadout.Count > 0));
                var forward = data.IncreaseTutorialState(EClippyTutorialState.DuckTutorial);
                Assert.True(ServicesBackend.RunUntil(() => forward.IsCompleted));
                Assert.Equal(EClippyTutorialState.DuckTutorial, Clippy.currentTutorialState);
                Assert.Contains(backend.Calls, c => c.operation == "setTutorialStatus" && c.body.Contains("\"tutorialState\":3"));
                int calls = backend.Calls.Count;
                Assert.True(ServicesBackend.RunUntil(() => data.IncreaseTutorialState(EClippyTutorialState.GooseTutorial).IsCompleted));
                Assert.Equal(calls, backend.Calls.Count);

                var reward = new FlightPassReward();
                var flights = new FlightPassConfig
                {
                    currentTitle = "spring",
                    current = new[]
                    {
                        new FlightPass { claimableLevel = 5, endDate = 900, claimables = new List<FlightPassReward> { reward }, claimableType = FlightPassRestriction.FREE },
                        new FlightPass { claimableLevel = 2, endDate = 900, claimableType = FlightPassRestriction.PREMIUM },
                    },
                };
                Assert.True(data.LoadFlightPasses(flights).IsCompleted);
                Assert.Equal(new[] { 2, 5 }, flights.currentFlightPass.claimableLevelToRewardsMap.Keys);
                Assert.Same(reward, flights.currentFlightPass.typeToClaimablesMap[FlightPassRestriction.FREE].Single());
                Assert.Equal(900, flights.currentFlightPass.utcEndTime);
                Assert.Null(flights.nextFlightPass);
            }
            finally { CleanUp(data); }
        }
    }
}
