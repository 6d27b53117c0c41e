using Handlers.GameHandlers.TransitionHandlers;
using Managers.GameManagers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The game's end, in the match's scene: the transition screen on the game manager's object (its
    /// animator shows the win screen; its pictures lie on no canvas, so they take no clicks), and in the HUD the lobby's
    /// panel with its summary button, and the summary of the last game (a panel on the left, with its close button).
    /// </summary>
    public static partial class MatchScene
    {
        static void BuildEndScreen(GameManager gameManager, GameObject hud)
        {
            GameObject game = gameManager.gameObject;
            game.AddComponent<Animator>();
            TransitionScreen screen = game.AddComponent<TransitionScreen>();
            var assets = new GameObject("Transition Prefabs");
            assets.SetActive(false);
            // The card a winner's spotlight reads: its user index names the team whose win it shows (the ducks').
            TransitionPlayerHandler card = TransitionPlayer(assets, "Transition Player");
            card.userIndex.text = StartSettings.SpotlightTeamIndex;
            Set(screen, "transitionPlayerPrefab", card.gameObject);
            GameObject justMe = Child(game, "Just Me");
            TransitionPlayer(justMe, "Me");
            Set(screen, "justMe", justMe);
            Image winScreen = Child<Image>(game, "Win Screen");
            Child<CrowScreenEffect>(winScreen.gameObject, "Crows");
            Set(screen, "winScreen", winScreen);
            foreach (string place in new[] { "FirstPlace", "SecondPlace", "ThirdPlace", "MostKills", "MostDowns", "MostRevives", "MostSaves", "MostDrags" })
                Set(screen, place, TransitionPlayer(game, place));
            GameParts(screen, 1);
            // The hub the spotlight asks for the allies to add, and the replay it asks whether a recap is shown.
            Child<Managers.HubManager>(game, "Hub");
            Child<Managers.ReplayGameManager>(game, "Replay");
            ((Image)Field(screen, "fullBGImage")).gameObject.AddComponent<CanvasGroup>();
            ((Image)Field(screen, "emergencyFlash")).gameObject.AddComponent<CanvasGroup>();
            // Off in the scene: it plays its screens through its methods (their coroutines); its frame hooks, the
            // meeting's vote overlays (which the voting transition generates), are not run.
            screen.enabled = false;
            Child<Handlers.GameHandlers.VotingHandlers.VotingHandler>(hud, "Voting Handler");

            LobbyPanelHandler lobby = Object.FindObjectOfType<LobbyPanelHandler>(true) ?? Child<LobbyPanelHandler>(hud, "Lobby Panel");
            Button summaryButton = Button(hud, "Summary", StartSettings.SummaryButton);
            summaryButton.onClick.AddListener(lobby.OpenGameSummary);
            Set(lobby, "summaryButton", summaryButton.transform);
            GameParts(lobby, 1);

            GameSummaryManager summary = Child<GameSummaryManager>(hud, "Game Summary");
            GameObject panel = Button(summary.gameObject, "Summary Panel", StartSettings.SummaryPanel).gameObject;
            Object.DestroyImmediate(panel.GetComponent<Button>());
            Set(summary, "panel", panel);
            Set(summary, "canvasGroup", panel.AddComponent<CanvasGroup>());
            Set(summary, "victoryText", Placed<TextMeshProUGUI>(panel, "Victory"));
            Set(summary, "gameModeText", Placed<TextMeshProUGUI>(panel, "Mode"));
            GameObject row = Child(assets, "Player Summary");
            PlayerSummaryUIHandler rowHandler = Parts(row.AddComponent<PlayerSummaryUIHandler>());
            rowHandler.awards = new[] { Child(row, "Task Award"), Child(row, "Kill Award"), Child(row, "Rabbit Award") };
            Set(summary, "playerSummaryPrefab", row);
            Set(summary, "playerSummaryParent", new[] { Child(panel, "Players").transform });
            GameObject token = Child(assets, "Token");
            Placed<TextMeshProUGUI>(token, "Count");
            Set(summary, "tokenPrefab", token);
            Set(summary, "gameModeNames", StartSettings.SummaryModeNames);
            Set(summary, "gameModeNamesTranslations", StartSettings.SummaryModeNames);
            foreach (string place in new[] { "MostKills", "MostDowns", "MostRevives", "MostSaves", "MostDrags" })
                Set(summary, place, TransitionPlayer(summary.gameObject, place));
            GameParts(summary, 1);
            panel.SetActive(false);
            Button(panel, "Close", StartSettings.SummaryCloseButton).onClick.AddListener(summary.CloseGameSummary);
        }

        /// <summary>A transition player (a winner's card): its character's pictures, name, role and awards where its Start finds them.</summary>
        static TransitionPlayerHandler TransitionPlayer(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            GameObject holder = Child(go, "CharacterHolder");
            GameObject images = Child(holder, "Images");
            foreach (string part in new[] { "Body", "Bits", "Eyes", "Hat", "Clothes" })
                Placed<Image>(Child(images, part), part);
            Placed<TextMeshProUGUI>(holder, "nameTag");
            Placed<TextMeshProUGUI>(holder, "roleNameTag");
            Placed<Image>(holder, "roleIcon");
            Placed<TextMeshProUGUI>(Child(holder, "taskAward"), "Text");
            Placed<Image>(Child(holder, "deathAward"), "Image");
            Placed<TextMeshProUGUI>(Child(holder, "CohortOnlyNumber"), "Text");
            return GameParts(go.AddComponent<TransitionPlayerHandler>(), 0);
        }

        /// <summary>A UI object (laid out in a rectangle) holding T.</summary>
        static T Placed<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }

        static object Field(object component, string name) =>
            component.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(component);
    }
}
