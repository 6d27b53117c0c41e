using System;
using System.Collections;
using System.Reflection;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Handlers.GameHandlers.TaskHandlers;
using Handlers.GameHandlers.VotingHandlers;
using Managers;
using Managers.GameManagers;
using Objects;
using Objects.UI;
using Photon.Pun;
using Prefabs.UI.Task_Panels;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.UI;
using UnityEngine.UI;
using Utilities;
using Velnodex;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The game scene of a map (no scene file), built when the room's host loads it: the match's managers (the game
    /// manager, the networked game manager with the map, the game handler, the room's client side), the map's manager
    /// with its player spawner and the player prefab, the main camera, and the HUD: the lobby's start button, the
    /// emergency button, the meeting's panel with its skip card, and the friends button with its panel. Its serialized
    /// values are set in StartSettings. The menu's create-game button, on the first scene's first menu screen, is made
    /// here too.
    /// </summary>
    public static partial class MatchScene
    {
        /// <summary>Where the HUD's buttons lie on the screen (centre and size, in pixels), for a player's clicks.</summary>
        public static readonly Rect StartButton = new Rect(960, 100, 200, 80);
        public static readonly Rect EmergencyButton = new Rect(1800, 900, 160, 160);
        public static readonly Rect SkipVoteButton = new Rect(960, 200, 300, 100);
        public static readonly Rect FriendsButton = new Rect(340, 1030, 120, 80);

        /// <summary>The menu's create-game button (selected first): it creates a room on the map the game is set to.</summary>
        public static void CreateGameButton(GameObject menu, RoomManager rooms)
        {
            GameObject canvas = Canvas(menu, "Menu Canvas");
            Button create = Button(canvas, "Create Game", new Rect(960, 540, 300, 100));
            create.onClick.AddListener(rooms.StartGame);
            EventSystem(menu, create.gameObject);
            HookMenuAgain();
        }

        public static void Build()
        {
            Type mapManager = MapManagerOf(MainManager.I.GetCurrentMap());
            GameObject game = Root("Game");
            GameManager gameManager = game.AddComponent<GameManager>();
            NetGameManager net = game.AddComponent<NetGameManager>();
            game.AddComponent<GameHandler>();
            BuildRoleParts(game);
            game.AddComponent<RoomClient>();
            game.AddComponent<GameplayConfigurationManager>();
            game.AddComponent<NetworkConnectionIndicators>();
            Root("Controller UI Parent").tag = "ControllerUIParent";

            GameObject map = Root("Map");
            MapManager manager = (MapManager)map.AddComponent(mapManager);
            net.CurrentMapManager = manager;
            // The maps that play rounds (GameplayMapManager) have the lobby's camera, the tasks and the meetings.
            GameplayMapManager chapel = manager as GameplayMapManager;
            chapel?.lobby.background.camMap = Child<Camera>(map, "Map Camera");
            // The match's own camera (the main camera, which stays on through the game): the sandbox zooms it.
            manager.mainCamera = Child<Camera>(map, "Main Camera");
            manager.mainCamera.tag = "MainCamera";
            manager.mainCamera.transform.position = new Vector3(0f, 0f, -10f);
            PlayerSpawner spawner = Child<PlayerSpawner>(map, "Player Spawner");
            spawner.explorePlayerPrefab = PlayerPrefab();
            Set(manager, "playerSpawner", spawner);
            MapRoom hall = Child<MapRoom>(map, "Hall");
            hall.roomEnum = manager.startingLocationName;
            TasksHandler tasks = Child<TasksHandler>(map, "Tasks");
            chapel?.tasksHandler = tasks;
            GameTask task = Child<GameTask>(tasks.gameObject, "Ring The Bell");
            StartSettings.Apply(task, hall);
            BuildMapObjects(manager, map);
            BuildGameMode(gameManager, MainManager.I.roomManager.GetCurrentGameMode());

            GameObject hud = Canvas(Root("HUD"), "HUD Canvas");
            // A room to hang out in (the lounge's) plays no game: its HUD has no Start.
            Button start = MainManager.I.roomManager.GetCurrentGameMode() == EGameMode.HangingOut ? null : Button(hud, "Start", StartButton);
            start?.onClick.AddListener(manager.StartGame);
            Leave(hud, manager);
            TaskParts(task, map, hud);
            PlayerButtons(hud);
            EventSystem(Root("EventSystem"), start?.gameObject);

            EmergencyPanelHandler emergency = Child<EmergencyPanelHandler>(hud, "Emergency Panel");
            Set(emergency, "uiAnimator", emergency.gameObject.AddComponent<Animator>());
            Set(gameManager, "lightningRod", Child<ParticleSystem>(map, "Lightning Rod"));
            EmergencyButtonIO bell = Child<EmergencyButtonIO>(emergency.gameObject, "Emergency Button");
            bell.parentEmergencyButtonPanelHandler = emergency;
            Button press = Button(bell.gameObject, "Button", EmergencyButton);
            press.onClick.AddListener(bell.ButtonPressed);
            Set(bell, "button", press.gameObject);
            Set(bell, "buttonImages", new[] { Picture() });
            Parts(bell);
            chapel?.emergencyButton = bell;

            VotingPanelHandler voting = Child<VotingPanelHandler>(hud, "Voting Panel");
            Canvas meeting = Canvas(voting.gameObject, "Meeting Canvas").GetComponent<Canvas>();
            meeting.sortingOrder = StartSettings.MeetingSortingOrder;
            meeting.gameObject.SetActive(false);
            Set(voting, "meetingCanvas", meeting);
            VotePrefabHandler skip = Child<VotePrefabHandler>(meeting.gameObject, "Skip Vote");
            Set(skip, "isSkipButton", true);
            Button vote = Button(skip.gameObject, "Vote", SkipVoteButton);
            vote.gameObject.AddComponent<AnimatedButton>();
            vote.onClick.AddListener(skip.Vote);
            Set(skip, "voteButton", vote);
            Parts(skip);
            voting.skipVote = skip;
            voting.skipVoteButton = vote;
            chapel?.votingPanelHandler = voting;
            BuildChat(manager, hud, voting);

            BuildVision(manager, hud, spawner);
            BuildHud(manager, hud);
            BuildSocialActions();
            Players(gameManager, manager, spawner, hud, voting);
            BuildEndScreen(gameManager, hud);
            // The friends button and panel, as the menu's screen 0 holds them (over the HUD's other parts).
            FirstScene.Friends(hud, Child<MenuManager>(hud, "MenuManager"), FriendsButton);
            FirstScene.BuildGifting(hud);
            StartSettings.Apply(gameManager, emergency);
        }

        /// <summary>The scene objects that the map's own manager reads (its features, machines, rides...), by map.</summary>
        static partial void BuildMapObjects(MapManager manager, GameObject map);

        /// <summary>
        /// The player prefab: a player's controller (a user's own, an owned one, as the sandbox's panel and the proximity
        /// zones read the local player) with its view, body (on its root, which it moves), name tag, colliders and parts. It lies under an
        /// inactive holder (the assets), so only its copies run.
        /// </summary>
        static GameObject PlayerPrefab()
        {
            var assets = new GameObject("Prefabs");
            assets.SetActive(false);
            GameObject go = Child(assets, "Player");
            PlayerController player = go.AddComponent<OwnedPlayerController>();
            Set(player, "photonView", go.AddComponent<PhotonView>());
            Set(player, "playerSpriteComponentsTable", new SerializableDictionary<PlayableEntity.PlayerSpriteComponents, SpriteRenderer>
                { { PlayableEntity.PlayerSpriteComponents.Body, go.AddComponent<SpriteRenderer>() }, { PlayableEntity.PlayerSpriteComponents.Hat, Child<SpriteRenderer>(go, "Hat") },
                  { PlayableEntity.PlayerSpriteComponents.Blink, Child<SpriteRenderer>(go, "Blink") }, { PlayableEntity.PlayerSpriteComponents.Eyes, Child<SpriteRenderer>(go, "Eyes") } });
            PlayerNameTextRefs nameTag = go.AddComponent<PlayerNameTextRefs>();
            Set(nameTag, "nameText", go.AddComponent<TextMeshProUGUI>());
            Set(nameTag, "roleText", Child<TextMeshProUGUI>(go, "Role"));
            Set(player, "playerName", nameTag);
            PlayerTriggerCollider trigger = Child<PlayerTriggerCollider>(go, "Trigger");
            trigger.gameObject.AddComponent<BoxCollider2D>();
            Set(player, "playerTriggerCollider", trigger);
            Set(player, "transformView", Child<BetterPhotonTransformView>(go, "Transform View"));
            SpawnedPlayerHandler spawned = Child<SpawnedPlayerHandler>(go, "Spawned");
            spawned.gameObject.AddComponent<BoxCollider2D>();
            spawned.PlayableEntity = player;
            Set(player, "spawnedPlayerHandler", spawned);
            PlayerAnimatedIcons icons = Child<PlayerAnimatedIcons>(go, "Icons");
            Set(icons, "animations", Activator.CreateInstance(icons.GetType().GetField("animations", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).FieldType));
            Set(player, "playerAnimatedIcons", icons);
            object animator = new PlayableEntity.PlayerAnimator();
            Set(animator, "animator", Child<Animator>(go, "Animator"));
            Set(player, "playerAnimator", animator);
            GameObject body = Child(go, "Character");
            Child<PlayerVisual>(body, "Visual");
            player.character = body.AddComponent<PlayerCharacter>();
            go.AddComponent<EntityTaskComponent>();
            Rigidbody2D rigidBody = go.AddComponent<Rigidbody2D>();
            StartSettings.Apply(rigidBody);
            Set(player, "rigidBody", rigidBody);
            Parts(player);
            return go;
        }

        /// <summary>A screen-space canvas that takes the pointer's clicks.</summary>
        internal static GameObject Canvas(GameObject parent, string name)
        {
            Canvas canvas = Child<Canvas>(parent, name);
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            canvas.gameObject.AddComponent<GraphicRaycaster>();
            return canvas.gameObject;
        }

        /// <summary>A button with its image, lying on the screen at the rectangle's centre with its size.</summary>
        internal static Button Button(GameObject parent, string name, Rect place)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            var rect = (RectTransform)go.transform;
            rect.sizeDelta = place.size;
            rect.position = new Vector3(place.x, place.y, 0f);
            go.AddComponent<Image>();
            return go.AddComponent<Button>();
        }

        /// <summary>The UI's event system, with the input module reading the mouse and keyboard.</summary>
        static void EventSystem(GameObject parent, GameObject firstSelected)
        {
            GameObject go = Child(parent, "EventSystem");
            go.AddComponent<EventSystem>().firstSelectedGameObject = firstSelected;
            go.AddComponent<InputSystemUIInputModule>();
        }

        /// <summary>A blank picture (missing art).</summary>
        internal static Sprite Picture() => Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));

        /// <summary>
        /// The parts a prefab holds: each unset engine object the component names (an object, a transform, an image,
        /// a text, a collider...) gets a child holding it, and each unset array or list an empty one.
        /// </summary>
        internal static T Parts<T>(T component) where T : Component
        {
            for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(component);
                    if (value != null && !(value is UnityEngine.Object o && !o)) continue;
                    Type kind = field.FieldType == typeof(TMP_Text) ? typeof(TextMeshProUGUI) : field.FieldType;
                    bool engine = (kind.Namespace ?? "").StartsWith("UnityEngine") || kind.Namespace == "TMPro";
                    if (kind == typeof(GameObject) || typeof(Component).IsAssignableFrom(kind) && engine && !kind.IsAbstract)
                    {
                        var part = new GameObject(field.Name, typeof(RectTransform));
                        part.transform.SetParent(component.transform, false);
                        field.SetValue(component, kind == typeof(GameObject) ? part : kind == typeof(Transform) || kind == typeof(RectTransform) ? part.transform : part.AddComponent(kind));
                    }
                    else if (kind.IsArray)
                        field.SetValue(component, Array.CreateInstance(kind.GetElementType(), 0));
                    else if (typeof(IList).IsAssignableFrom(kind) && kind.GetConstructor(Type.EmptyTypes) != null)
                        field.SetValue(component, Activator.CreateInstance(kind));
                }
            return component;
        }
    }
}
