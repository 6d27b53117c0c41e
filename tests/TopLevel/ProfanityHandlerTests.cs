/*
 * ProfanityHandler reads a file named BlockedWordsList from the current directory when it starts.
 * The test writes a two-word list into a fresh temporary folder and makes that folder the current
 * directory. Loading can finish later, so the test polls until "rude" is recognised. It then
 * checks chat censoring, matching of disguised words, screening per language, names that begin
 * with "Player", and nickname replacement with an explicit key and with the default one.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    public class ProfanityHandlerTests
    {
        [Fact]
        public void TheLocalBlockedListLoadsOnAwakeAndThenCensorsChatAndReplacesOffendingNicknames()
        {
            // A GUID in the folder name keeps each run apart from leftovers or parallel runs.
            string folder = Path.Combine(Path.GetTempPath(), "jobs31-profanity-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "BlockedWordsList"), "badword\nrude\n");
            string previous = Environment.CurrentDirectory;
            Environment.CurrentDirectory = folder;
            var go = Frames.Inactive("profanity");
            var handler = go.AddComponent<ProfanityHandler>();
            // The start settings are applied while the object is still inactive, before it first
            // runs.
            Host.StartSettings.Apply(handler);
            try
            {
                go.SetActive(true);
                // Polls up to 200 frames with a 5 ms sleep each and stops early once the list is
                // loaded. If it never loads, the assertions below fail.
                for (int i = 0; i < 200 && !handler.ContainsUBLWords("rude", "en"); i++)
                {
                    EngineLoop.RunFrame();
                    System.Threading.Thread.Sleep(5);
                }

                // Each letter of "rude" becomes an asterisk, and the "!" is kept.
                Assert.Equal("you are ****!", handler.CensorMessageIfContainsBlockedWord("you are rude!"));
                Assert.Equal("you are nice", handler.CensorMessageIfContainsBlockedWord("you are nice"));
                // Disguised letters and words run together still count; unscreened languages and "Player" names pass, not "Player" with a blocked word.
                Assert.True(handler.ContainsUBLWords("b@d word", "en"));
                Assert.False(handler.ContainsUBLWords("rude", "zh"));
                Assert.False(handler.ContainsUBLWords("Player12", "en"));
                Assert.True(handler.ContainsUBLWords("Player rude", "en"));

                // Padding with spaces must not hide the word. The replacement name must itself
                // pass the check.
                string renamed = handler.CheckNicknameForProfanity(" rude ", "name");
                Assert.NotEqual(" rude ", renamed);
                Assert.False(handler.ContainsUBLWords(renamed, "name"));
                Assert.Equal("Goosey", handler.CheckNicknameForProfanity("Goosey", "name"));
                // The default key (as the account panel passes it) is screened too.
                Assert.NotEqual("rude", handler.CheckNicknameForProfanity("rude"));
            }
            finally
            {
                // The working directory is put back before the folder is deleted.
                Environment.CurrentDirectory = previous;
                Object.DestroyImmediate(go);
                // The PolishedTextSaid singleton is destroyed if one exists, so the next test
                // starts without it.
                if (PolishedTextSaid.HasInstance) Object.DestroyImmediate(PolishedTextSaid.Instance.gameObject);
                Directory.Delete(folder, true);
            }
        }
    }
}
