/*
 * Checks that the debug options reach the game only for an admin. An admin's start creates the
 * hookup, which raises the options' change events once. The option commands then clear a saved
 * pref and switch a flag on the main manager. For a player who is no admin, no hookup appears, no
 * change event is raised and a command leaves the pref as it was.
 */
using System;
using System.Collections.Generic;
using Managers;
using SharedContent;
using UnityEngine;
using Xunit;
using static Tests.HostRun;

namespace Tests.MenuPanels
{
    public class DebugOptionsTests
    {
        [Fact]
        public void AnAdminsDebugCommandReachesTheHookupAndThePanelReadsItsOptionsAgain()
        {
            Host.Program.Start();
            // Admin is set before any frame runs. RunUntil then steps frames, up to its limit of
            // 300, until the hookup exists.
            MainManager.I.userInfoManager.isAdmin = true;
            var changed = new List<string>();
            var notified = 0;
            SROptionsPropertyChanged onChanged = (_, name) => changed.Add(name);
            System.ComponentModel.PropertyChangedEventHandler onNotified = (_, _) => notified++;
            SROptions.Current.PropertyChanged += onChanged;
            ((System.ComponentModel.INotifyPropertyChanged)SROptions.Current).PropertyChanged += onNotified;
            try
            {
                Assert.True(RunUntil(() => MainManager.I.SROptionsHookup != null, 300));
                // One change with a null property name means every property changed at once. The
                // plain INotifyPropertyChanged event fires exactly once with it, so the panel
                // reads all its options again.
                Assert.Equal(new string[] { null }, changed);
                Assert.Equal(1, notified);

                // The pref is set to a non-zero value first so that clearing it shows as 0. The
                // default of -1 tells a value reset to 0 apart from a missing key.
                PlayerPrefs.SetInt(PPKeys.PopupId, 4);
                SROptions.Current.ClearMovementPopupPref();
                Assert.Equal(0, PlayerPrefs.GetInt(PPKeys.PopupId, -1));
                SROptions.Current.ToggleSuperSpeaker();
                Assert.True(MainManager.I.showSuperSpeaker);
            }
            finally
            {
                SROptions.Current.PropertyChanged -= onChanged;
                ((System.ComponentModel.INotifyPropertyChanged)SROptions.Current).PropertyChanged -= onNotified;
                // The hookup listens on the static message broker: it stops listening with the test.
                ((IDisposable)Fields.Get(MainManager.I.SROptionsHookup ?? new SROptionsHookup(), "_disposables")).Dispose();
            }
        }

        [Fact]
        public void ForAPlayerWhoIsNoAdminTheCommandsReachNothing()
        {
            Host.Program.Start();
            var changed = 0;
            SROptionsPropertyChanged onChanged = (_, _) => changed++;
            SROptions.Current.PropertyChanged += onChanged;
            // About 2.5 seconds of frames give a hookup time to appear if one would.
            Frames.Wait(2.5f);
            SROptions.Current.PropertyChanged -= onChanged;
            Assert.Null(MainManager.I.SROptionsHookup);
            Assert.Equal(0, changed);
            PlayerPrefs.SetInt(PPKeys.PopupId, 4);
            SROptions.Current.ClearMovementPopupPref();
            // With no hookup the command has no effect, so the pref keeps 4.
            Assert.Equal(4, PlayerPrefs.GetInt(PPKeys.PopupId, -1));
        }
    }
}
