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
            pool.ForEach(row => row.name.fontSize = 36);
            Set(ui, "pool", pool);
            Set(ui, "contentCanvas", content);
            Set(ui, "contentParent", content.transform);
            Set(ui, "checkMark", new Sprite());
            go.SetActive(true);
            Set(GGDManager.Instance, "levels", new List<GGDManager.LevelInfo> { new GGDManager.LevelInfo { id = "1", MaxLevel = "1-12-3" } });
            Save(1, "Goose", 5, LOGIN_TYPE.STEAM);
            Save(2, "Duck", 2, (LOGIN_TYPE)42, "{\"sdine07iodfvnxmgfdjio\":\"0\"}");
            try
            {
                ui.RefreshAvailableAccounts();
                Assert.Equal("", pool[0].name.text);
                Assert.Equal("<size=18>Goose\nSteam\nLv 5/12</size>", pool[1].name.text);
                Assert.Equal("Save B", pool[2].name.text);
                Assert.Same(Get(ui, "checkMark"), pool[2].icon.sprite);
                Assert.Equal(EventTriggerType.PointerClick, pool[1].iconButton.triggers.Single().eventID);
                Assert.True(content.interactable && content.blocksRaycasts);
                Assert.All(pool, row => Assert.Equal(1f, row.icon.GetComponent<CanvasGroup>().alpha));

                // With the list closed, every row hides.
                content.alpha = 0;
                ui.OnToggleDropDown();
                Assert.All(pool, row => Assert.False(row.name.GetComponent<CanvasGroup>().interactable));
            }
            finally
            {
                foreach (string path in GGDManager.SavConstants.AccountInfoPaths) File.Delete(path);
            }
        }

        [Fact]
        public void OnlyTheSignedInAccountsRowGetsTheCheckMark()
        {
            var go = Frames.Inactive("quick swap");
            var ui = go.AddComponent<QuickSwapAccountUI>();
            var content = new GameObject("content", typeof(RectTransform)).AddComponent<CanvasGroup>();
            content.transform.SetParent(go.transform);
            T Part<T>(string name) where T : Component { var p = new GameObject(name, typeof(RectTransform)); p.transform.SetParent(content.transform); return p.AddComponent<T>(); }
            var pool = Enumerable.Range(0, 3).Select(i => new QuickSwapAccountUI.AccountTemplate(ui,
                Part<TextMeshProUGUI>("name " + i), Part<EventTrigger>("name button " + i), Part<Image>("icon " + i), Part<EventTrigger>("icon button " + i), i)).ToList();
            Set(ui, "pool", pool);
            Set(ui, "contentCanvas", content);
            Set(ui, "contentParent", content.transform);
            Set(ui, "checkMark", new Sprite());
            go.SetActive(true);
            foreach (var (slot, pid) in new[] { (1, "goose"), (2, "duck") })
                File.WriteAllText(GGDManager.SavConstants.AccountInfoPaths[slot],
                    $"{{\"userinfo\":{{\"name\":\"{pid}\",\"level\":1,\"loginType\":{(int)LOGIN_TYPE.STEAM},\"pid\":\"{pid}\",\"accountId\":\"{pid} account\"}},\"individual_save\":{{}}}}");
            UserInfoJsonHolder.USER_INFO = new Dictionary<string, string> { ["PID"] = "goose", ["ACCOUNT_ID"] = "goose account", ["ACCOUNT_TYPE"] = ((int)LOGIN_TYPE.STEAM).ToString() };
            // The loaded save is the signed-in account's.
            var loaded = GGDManager.SavConstants.JsonContainer["userinfo"];
            GGDManager.SavConstants.JsonContainer["userinfo"] = new Dictionary<string, string> { ["pid"] = "goose", ["accountId"] = "goose account", ["loginType"] = ((int)LOGIN_TYPE.STEAM).ToString() };
            try
            {
                ui.RefreshAvailableAccounts();
                Assert.Same(Get(ui, "checkMark"), pool[1].icon.sprite);
                Assert.NotSame(Get(ui, "checkMark"), pool[2].icon.sprite);
            }
            finally
            {
                UserInfoJsonHolder.USER_INFO = null;
                GGDManager.SavConstants.JsonContainer["userinfo"] = loaded;
                foreach (string path in GGDManager.SavConstants.AccountInfoPaths) File.Delete(path);
            }
        }
    }
}
