/*
 * Tests QuickSwapAccountUI with a pool of three AccountTemplate rows (name text, name button,
 * icon, icon button) under a CanvasGroup. Each row's index matches the save slot in
 * GGDManager.SavConstants.AccountInfoPaths. Files are written to those slots and
 * RefreshAvailableAccounts fills the rows. SignedInList sets "goose" as the signed-in account in
 * both UserInfoJsonHolder.USER_INFO and the userinfo entry of the JSON container. SignOut clears
 * both and deletes every slot file. This state is static and shared, so every test cleans up in
 * finally.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class QuickSwapAccountUITests
    {
        /// <summary>
        /// Writes one slot's account JSON: userinfo with name, level and a numeric loginType, and
        /// individual_save taken as raw JSON (an empty object by default). Doubled braces are
        /// literal braces in the interpolated string.
        /// </summary>
        static void Save(int slot, string name, int level, LOGIN_TYPE login, string individual = "{}") =>
            File.WriteAllText(GGDManager.SavConstants.AccountInfoPaths[slot],
                $"{{\"userinfo\":{{\"name\":\"{name}\",\"level\":{level},\"loginType\":{(int)login}}},\"individual_save\":{individual}}}");

        [Fact]
        public void RefreshingListsTheSavedAccountsWithTheirSignInAndLevelAndLeavesEmptySlotsBlank()
        {
            var go = Frames.Inactive("quick swap");
            var ui = go.AddComponent<QuickSwapAccountUI>();
            var content = new GameObject("content", typeof(RectTransform)).AddComponent<CanvasGroup>();
            content.transform.SetParent(go.transform);
            content.alpha = 1;
            T Part<T>(string name) where T : Component { var p = new GameObject(name, typeof(RectTransform)); p.transform.SetParent(content.transform); return p.AddComponent<T>(); }
            var pool = Enumerable.Range(0, 3).Select(i => new QuickSwapAccountUI.AccountTemplate(ui,
                Part<TextMeshProUGUI>("name " + i), Part<EventTrigger>("name button " + i), Part<Image>("icon " + i), Part<EventTrigger>("icon button " + i), i)).ToList();
            // The font size is set on every row before refresh; the expected text for a filled
            // slot carries its own size tag.
            pool.ForEach(row => row.name.fontSize = 36);
            Set(ui, "pool", pool);
            Set(ui, "contentCanvas", content);
            Set(ui, "contentParent", content.transform);
            Set(ui, "checkMark", new Sprite());
            go.SetActive(true);
            // The level table is replaced by this single entry, so the maximum level shown in a
            // row depends only on it.
            Set(GGDManager.Instance, "levels", new List<GGDManager.LevelInfo> { new GGDManager.LevelInfo { id = "1", MaxLevel = "1-12-3" } });
            Save(1, "Goose", 5, LOGIN_TYPE.STEAM);
            // Slot 2 has a loginType value outside the named ones and an individual_save entry.
            // The assertions below expect the "Save B" label and the check mark for this row.
            Save(2, "Duck", 2, (LOGIN_TYPE)42, "{\"sdine07iodfvnxmgfdjio\":\"0\"}");
            try
            {
                ui.RefreshAvailableAccounts();
                // Slot 0 has no file, so its row text stays empty.
                Assert.Equal("", pool[0].name.text);
                // A filled slot shows its name, the STEAM sign-in label and level over maximum on
                // three lines.
                Assert.Equal("<size=18>Goose\nSteam\nLv 5/12</size>", pool[1].name.text);
                Assert.Equal("Save B", pool[2].name.text);
                Assert.Same(Get(ui, "checkMark"), pool[2].icon.sprite);
                // The icon button gets exactly one trigger, for a pointer click.
                Assert.Equal(EventTriggerType.PointerClick, pool[1].iconButton.triggers.Single().eventID);
                Assert.True(content.interactable && content.blocksRaycasts);
                // Every row's icon is fully visible while the list is open.
                Assert.All(pool, row => Assert.Equal(1f, row.icon.GetComponent<CanvasGroup>().alpha));

                // With the list closed, every row hides.
                content.alpha = 0;
                // Alpha 0 marks the list as closed before the toggle runs.
                ui.OnToggleDropDown();
                Assert.All(pool, row => Assert.False(row.name.GetComponent<CanvasGroup>().interactable));
            }
            finally
            {
                // Slot files are shared across tests, so all of them are deleted.
                foreach (string path in GGDManager.SavConstants.AccountInfoPaths) File.Delete(path);
            }
        }

        // The list's rows (the list open), with the signed-in account "goose" (whose save is loaded) and the saves of
        // the slots by their pid (a Steam account's, or a demo's).
        static List<QuickSwapAccountUI.AccountTemplate> SignedInList(out QuickSwapAccountUI ui, params (int slot, string pid, bool demo)[] saves)
        {
            var go = Frames.Inactive("quick swap");
            // ui is copied into list because an out parameter cannot be used inside the lambda
            // below.
            var list = ui = go.AddComponent<QuickSwapAccountUI>();
            var content = new GameObject("content", typeof(RectTransform)).AddComponent<CanvasGroup>();
            content.transform.SetParent(go.transform);
            T Part<T>(string name) where T : Component { var p = new GameObject(name, typeof(RectTransform)); p.transform.SetParent(content.transform); return p.AddComponent<T>(); }
            var pool = Enumerable.Range(0, 3).Select(i => new QuickSwapAccountUI.AccountTemplate(list,
                Part<TextMeshProUGUI>("name " + i), Part<EventTrigger>("name button " + i), Part<Image>("icon " + i), Part<EventTrigger>("icon button " + i), i)).ToList();
            Set(ui, "pool", pool);
            Set(ui, "contentCanvas", content);
            Set(ui, "contentParent", content.transform);
            Set(ui, "checkMark", new Sprite());
            go.SetActive(true);
            // Each tuple writes a slot file whose name and pid are the given pid, whose accountId
            // is the pid plus " account", and whose isDemo comes from the flag.
            foreach (var (slot, pid, demo) in saves)
                File.WriteAllText(GGDManager.SavConstants.AccountInfoPaths[slot],
                    $"{{\"userinfo\":{{\"name\":\"{pid}\",\"level\":1,\"loginType\":{(int)LOGIN_TYPE.STEAM},\"isDemo\":{(demo ? "true" : "false")},\"pid\":\"{pid}\",\"accountId\":\"{pid} account\"}},\"individual_save\":{{}}}}");
            // The signed-in identity is set in both places: pid "goose", account id "goose
            // account", STEAM login type.
            UserInfoJsonHolder.USER_INFO = new Dictionary<string, string> { ["PID"] = "goose", ["ACCOUNT_ID"] = "goose account", ["ACCOUNT_TYPE"] = ((int)LOGIN_TYPE.STEAM).ToString() };
            GGDManager.SavConstants.JsonContainer["userinfo"] = new Dictionary<string, string> { ["pid"] = "goose", ["accountId"] = "goose account", ["loginType"] = ((int)LOGIN_TYPE.STEAM).ToString() };
            return pool;
        }

        static void SignOut()
        {
            UserInfoJsonHolder.USER_INFO = null;
            // Keys are kept but set to empty strings, not removed.
            GGDManager.SavConstants.JsonContainer["userinfo"] = new Dictionary<string, string> { ["pid"] = string.Empty, ["accountId"] = string.Empty, ["loginType"] = string.Empty };
            foreach (string path in GGDManager.SavConstants.AccountInfoPaths) File.Delete(path);
        }

        [Fact]
        public void OnlyTheSignedInAccountsRowGetsTheCheckMark()
        {
            // Slot 1's pid matches the signed-in "goose", so only row 1 should get the mark.
            var pool = SignedInList(out var ui, (1, "goose", false), (2, "duck", false));
            try
            {
                ui.RefreshAvailableAccounts();
                Assert.Same(Get(ui, "checkMark"), pool[1].icon.sprite);
                Assert.NotSame(Get(ui, "checkMark"), pool[2].icon.sprite);
            }
            finally { SignOut(); }
        }

        [Fact]
        public void RemovingADemoSlotDeletesItsCachedFilesNotTheSignedInAccounts()
        {
            var pool = SignedInList(out var ui, (2, "demo", true));
            // Three cache paths per pid: account info by pid, and file and player info by account
            // id for slot 2.
            string[] Cached(string pid) => new[] { Data.DataManager.ComputePathForCachedAccountInfo(pid),
                Data.DataManager.ComputePathForCachedFileInfo(pid + " account", 2), Data.DataManager.ComputePathForCachedPlayerInfo(pid + " account", 2) };
            // The shared parent directory of the cache paths is created before the files are
            // written.
            Directory.CreateDirectory(Path.GetDirectoryName(Cached("goose")[0]));
            foreach (string path in Cached("goose").Concat(Cached("demo"))) File.WriteAllText(path, "{}");
            try
            {
                ui.RefreshAvailableAccounts();
                // Invokes row 2's icon trigger directly, as a click would, which opens the removal
                // popup.
                pool[2].iconButton.triggers[0].callback.Invoke(new BaseEventData(null));
                // Confirms the popup that the click opened, found by its object name.
                GameObject.Find("1GGDRetire1").GetComponent<global::Objects.PopupDialog>().Ok();
                Assert.False(File.Exists(GGDManager.SavConstants.AccountInfoPaths[2]));
                Assert.All(Cached("demo"), path => Assert.False(File.Exists(path)));
                // The signed-in account's caches must survive the removal of the demo slot.
                Assert.All(Cached("goose"), path => Assert.True(File.Exists(path)));
            }
            finally
            {
                SignOut();
                // The goose cache files are not removed by the code under test, so the test
                // deletes them itself.
                foreach (string path in Cached("goose")) File.Delete(path);
            }
        }
    }
}
