/*
 * Writes a word file into the AllowList folder under the persistent data path and builds a fresh
 * AllowList that reads it. Words are trimmed and lowercased both when loaded and when added, so a
 * word that differs only in case or spaces counts once. The file is deleted in finally.
 */
using System.IO;
using ProfanityFilter.ProfanityFilter;
using UnityEngine;
using Xunit;

namespace Tests.ProfanityFilter
{
    public class AllowListTests
    {
        [Fact]
        public void StartsFromTheStoredWordsAndKeepsEachWordOnceInItsCleanForm()
        {
            string folder = Path.Combine(Application.persistentDataPath, "AllowList");
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "tests-allow.txt");
            File.WriteAllLines(file, new[] { " Scunthorpe ", "", "cockpit", "COCKPIT" });
            try
            {
                var list = new AllowList();
                Assert.True(list.Contains("scunthorpe"));
                int count = list.Count;

                list.Add("  Cockpit");
                list.Add("Penistone ");
                Assert.Equal(count + 1, list.Count);
                Assert.True(list.Contains("penistone"));
                // Remove matches the stored lowercase form as given, so the capitalised word is
                // not found.
                Assert.False(list.Remove("Penistone"));
                Assert.True(list.Remove("penistone"));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
