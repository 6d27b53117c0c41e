/*
 * Checks AchievementBox against a catalogue and progress table filled by hand. Box builds the box
 * inactive, sets its fade timing and children, loads each achievement keyed by its id as text with
 * progress keyed by the achievement object, and signs in a user with a Uid before activating.
 * Clean destroys the box and clears the static Instance and current user, which all tests share.
 */
using System.Collections.Generic;
using TMPro;
using Objects;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class AchievementBoxTests
    {
        /// <summary>The achievement box as the scene holds it, with the catalogue and progress the backend gave the signed-in player.</summary>
        static AchievementBox Box(params (Achievement achievement, UserAchievement progress)[] loaded)
        {
            GameObject go = Frames.Inactive("AchievementBox");
            var box = go.AddComponent<AchievementBox>();
            var container = Parts.Child(box, "container").AddComponent<Image>();
            container.gameObject.AddComponent<CanvasGroup>();
            Set(box, "container", container);
            Set(box, "fadeTime", 0.5f);
            Set(box, "holdTime", 1f);
            Set(box, "maxAlpha", 0.8f);
            Parts.Fill(box);
            foreach (var (achievement, progress) in loaded)
            {
                box.availableAchievements[achievement.id.ToString()] = achievement;
                box.usersAchievements[achievement] = progress;
            }
            UserManager.CurrentUser = new UserManager.User { Uid = "player-1" };
            go.SetActive(true);
            return box;
        }

        static void Clean(AchievementBox box)
        {
            Object.DestroyImmediate(box.gameObject);
            AchievementBox.Instance = null;
            UserManager.CurrentUser = new UserManager.User();
        }

        [Fact]
        public void AGainedAchievementsNoticeFadesInHoldsAndFadesOutOnTheLoop()
        {
            var won = new Achievement { id = 7, name = "First win", description = "Win a game" };
            AchievementBox box = Box((won, new UserAchievement(7, 1, 0)));
            var group = box.GetComponentInChildren<CanvasGroup>();
            try
            {
                EngineLoop.Run(2);
                box.ShowAchievementGained("7");
                Frames.Wait(0.25f);
                // With a 0.5 s fade to 0.8 alpha, a quarter second in gives about 0.4; the range
                // leaves room for frame timing.
                Assert.InRange(group.alpha, 0.2f, 0.6f);
                Assert.Equal("First win", ((TextMeshProUGUI)Get(box, "rewardText")).text);
                Assert.Equal("Win a game", ((TextMeshProUGUI)Get(box, "achievementText")).text);
                // At 1.25 s the half-second fade-in is done and the one-second hold lasts until
                // 1.5 s, so alpha sits at maxAlpha.
                Frames.Wait(1f);
                Assert.Equal(0.8f, group.alpha);
                // By 2.25 s the half-second fade-out, ending at 2.0 s, has brought alpha to zero.
                Frames.Wait(1f);
                Assert.Equal(0f, group.alpha);
            }
            finally
            {
                Clean(box);
            }
        }
    
        [Fact]
        public void ATasksHookRaisesItsOwnAchievementByKindOnlyForAValidProfile()
        {
            var cleanup = new Achievement { id = 10, key = "CLEAN" };
            var warp = new Achievement { id = 9, key = "CLEAN", multilevel = true };
            var magic = new Achievement { id = 3, key = "MAGIC", magic = true };
            UserAchievement cleanupDone = new UserAchievement(10, 0, 0), warpDone = new UserAchievement(9, 0, 0) { achievedTimestamp = -2 }, magicDone = new UserAchievement(3, 0, 0);
            AchievementBox box = Box((cleanup, cleanupDone), (warp, warpDone), (magic, magicDone));
            try
            {
                // The task's achievements are ordered by their id as text: "10" before "9".
                box.CleanupCrew("CLEAN");
                box.CleanupCrew("CLEAN");
                // Two CleanupCrew calls raise the cleanup progress only to 1.
                Assert.Equal(1, cleanupDone.value);
                box.Warp9("CLEAN");
                box.Warp9("CLEAN");
                // After two Warp9 calls, value goes from 0 to 2 and the negative timestamp moves
                // from -2 to -1.
                Assert.Equal((2, -1L), (warpDone.value, warpDone.achievedTimestamp));
                warpDone.achievedTimestamp = 5;
                // Once achievedTimestamp is positive, a further Warp9 leaves value at 2.
                box.Warp9("CLEAN");
                Assert.Equal(2, warpDone.value);
                box.SendAchievement(3, "MAGIC");
                box.SendAchievement(3, "MAGIC");
                Assert.Equal(2, magicDone.value);
                // HotWater only has to complete for this key; nothing is asserted on it.
                box.HotWater("CLEAN");

                UserManager.CurrentUser = new UserManager.User();
                // Without a Uid, the call leaves progress unchanged and GetAchievementsInfo
                // resolves to ERROR.
                box.SendAchievement(3, "MAGIC");
                Assert.Equal(2, magicDone.value);
                Assert.Equal(RequestState.ERROR, box.GetAchievementsInfo().Result);
            }
            finally
            {
                Clean(box);
            }
        }
    }
}
