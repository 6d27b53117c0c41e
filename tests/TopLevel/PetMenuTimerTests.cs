/*
 * Checks the pet-of-the-week badge of PetMenuTimer. It stays hidden until pets arrive through
 * LiveOpsHandler and shows once a pet-of-the-week pet is set. Its countdown runs to one day after
 * the matching offer's end date, and CanShow turns false once the player has an active pet. The
 * menu and its cleanup come from FlightPassMenuTimerTests' helpers. The shared static pet and
 * live-ops state is reset in finally.
 */
using System.Collections.Generic;
using Assets.Scripts.Objects;
using ClawMachine;
using Handlers;
using TMPro;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class PetMenuTimerTests
    {
        [Fact]
        public void ThePetOfTheWeekBadgeShowsOnceThePetsArriveCountsToADayAfterItsOfferAndHidesForAPlayerWithAPet()
        {
            var (handler, timer) = FlightPassMenuTimerTests.Menu<PetMenuTimer>();
            long now = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            DataHandler.externalData.petOfTheWeek.Add(new PetOfTheWeek());
            // The offer ended 30 s short of a day ago, so a day after its end lies about 30 s
            // ahead, which is what the timer text later reads.
            DataHandler.externalData.offers["pet offer"] = new PlayerOffers { offerType = 7, currentIndex = 1, endDate = now - 86400 + 30 };
            PetBuilder.SetActivePet(null);
            try
            {
                handler.LoadOrRefreshTimers();
                // No pets have been delivered yet, so the badge stays hidden even though an offer
                // exists.
                Assert.False(timer.gameObject.activeInHierarchy);

                LiveOpsHandler.Instance.SetPets(new List<PetOfTheWeekHandler.PetInfo>
                {
                    new() { id = "frog", petOfTheWeek = true, startDate = now - 60, endDate = now + 600, btnTexturePath = "pets/frog", offerKeys = { "71" } },
                });
                handler.LoadOrRefreshTimers();
                Assert.True(timer.gameObject.activeInHierarchy);
                // A short wait lets the timer write its text; 0.1 s after the refresh, the
                // remaining time is still in the 20 to 30 s range.
                Frames.Wait(0.1f);
                Assert.Matches("^(2[0-9]|30)s", ((TMP_Text)Get(timer, "timerText")).text);

                // Giving the player the pet hides the badge.
                PetBuilder.SetActivePet("frog");
                Assert.False(timer.CanShow());
            }
            finally
            {
                PetBuilder.SetActivePet(null);
                PetBuilder.Instance.petOfTheWeekHandler.pets = null;
                LiveOpsHandler.Instance.gettingPetsComplete = false;
                FlightPassMenuTimerTests.CleanUp(timer, handler);
            }
        }
    }
}
