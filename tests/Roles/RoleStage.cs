using System;
using System.Collections.Generic;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using Managers.PlayerManagers;
using Objects.PlayerRoles;
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using Utilities;
using Velnodex;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.Roles
{
    /// <summary>
    /// A room on this machine with the local player (master client) and other players joined from their own
    /// clients, each spawned as the player prefab would hold it; logs the exceptions the player loop reports.
    /// </summary>
    sealed class RoleStage : IDisposable
    {
        public readonly List<PlayerController> Players = new List<PlayerController>();
        public readonly Faults Errors = new Faults();
        readonly List<LoadBalancingClient> clients = new List<LoadBalancingClient>();
        readonly List<Object> objects = new List<Object>();
        public readonly GameManager Game;

        readonly HashSet<GameObject> before = new HashSet<GameObject>(Object.FindObjectsOfType<GameObject>(true));

        public RoleStage(string room, int others)
        {
            Host.ResourcePrefabs.Add();
            PhotonNetwork.ConnectToRegion("eu");
            PhotonNetwork.CreateRoom(room);
            Game = Keep(new GameObject("game")).AddComponent<GameManager>();
            Game.Initialize();
            Keep(new GameObject("room client")).AddComponent<RoomClient>();
            Keep(new GameObject("handler")).AddComponent<GameHandler>();
            Keep(new GameObject("theme")).AddComponent<Theme>();
            var match = Keep(new GameObject("match"));
            match.AddComponent<GameTimer>();
            match.AddComponent<GlitchManager>();
            match.AddComponent<global::Managers.GameLogicManager>();
            match.AddComponent<global::Managers.GameplayManager>();
            Keep(new GameObject("controller ui")).tag = "ControllerUIParent";
            Players.Add(Spawn(PhotonNetwork.LocalPlayer));
            for (int i = 0; i < others; i++)
            {
                var client = new LoadBalancingClient { UserId = "other" + i };
                clients.Add(client);
                client.ConnectToRegionMaster("eu");
                client.OpJoinRoom(new EnterRoomParams { RoomName = room });
                Players.Add(Spawn(client.LocalPlayer));
            }
        }

        public PlayerController Local => Players[0];

        /// <summary>The room's settings (the room client takes the room on its first frame).</summary>
        public global::Objects.GameSettings Settings
        {
            get
            {
                if (RoomClient.CurrentRoom == null) EngineLoop.RunFrame();
                return RoomClient.CurrentRoom.GameSettings;
            }
        }

        /// <summary>The master client deals the player its role: every client makes it (the hand-out's own call).</summary>
        public T Deal<T>(PlayerController player, RoleType type) where T : GGDRole
        {
            player.PhotonView.RPC(nameof(PlayableEntity.RPC_ReceiveRole), RpcTarget.All, (int)type);
            return (T)player.PlayerRole;
        }

        /// <summary>Deals the local player its role and each other player theirs, in the players' order, then runs the frame after the deal.</summary>
        public T DealRoles<T>(RoleType local, params RoleType[] others) where T : GGDRole
        {
            T role = Deal<T>(Local, local);
            for (int i = 0; i < others.Length; i++) Deal<GGDRole>(Players[i + 1], others[i]);
            EngineLoop.RunFrame();
            return role;
        }

        /// <summary>The game starts, its first round with it, and a frame runs.</summary>
        public void StartRound()
        {
            Game.StartGame();
            Game.OnRoundStartEvent(true);
            EngineLoop.RunFrame();
        }

        /// <summary>The player presses the button (as a submit on the Unity button: nothing while it can't be pressed).</summary>
        public static void Press(UIButton button) => button.GetButton().OnSubmit(null);

        /// <summary>Puts each player at the x given (in map units, on one line).</summary>
        public void Place(params float[] x)
        {
            for (int i = 0; i < x.Length; i++) Players[i].transform.position = new Vector3(x[i], 0, 0);
        }

        /// <summary>A body lying at x, as the body prefab holds it (its colliders, renderers and view), on the scene's overhead map.</summary>
        public BodyHandler Body(float x)
        {
            if (OverheadMapHandler.Instance == null) Keep(new GameObject("overhead map")).AddComponent<OverheadMapHandler>();
            var go = Keep(new GameObject("body"));
            go.SetActive(false);
            var body = go.AddComponent<BodyHandler>();
            go.AddComponent<PhotonView>();
            Parts.Fill(body);
            Parts.Child(body, "hit box").AddComponent<BoxCollider2D>();
            go.transform.position = new Vector3(x, 0, 0);
            go.SetActive(true);
            return body;
        }

        T Keep<T>(T obj) where T : Object { objects.Add(obj); return obj; }

        PlayerController Spawn(Player owner)
        {
            var go = Keep(new GameObject("player"));
            go.SetActive(false);
            var player = go.AddComponent<PlayerController>();
            var view = go.AddComponent<PhotonView>();
            view.OwnerActorNr = owner.ActorNumber;
            Set(player, "photonView", view);
            Set(player, "playerSpriteComponentsTable", new SerializableDictionary<PlayableEntity.PlayerSpriteComponents, SpriteRenderer>
                { { PlayableEntity.PlayerSpriteComponents.Body, go.AddComponent<SpriteRenderer>() } });
            var nameTag = go.AddComponent<PlayerNameTextRefs>();
            Set(nameTag, "nameText", go.AddComponent<TextMeshProUGUI>());
            Set(player, "playerName", nameTag);
            Parts.Fill(player);
            FillGameParts(player);
            player.Spawn();
            go.SetActive(true);
            return player;
        }

        /// <summary>The player prefab's own parts the player loop reads.</summary>
        static void FillGameParts(PlayerController player)
        {
            Set(player, "playerTriggerCollider", Parts.Child(player, "trigger").AddComponent<PlayerTriggerCollider>());
            player.PlayerTriggerCollider.gameObject.AddComponent<BoxCollider2D>();
            Set(player, "transformView", Parts.Child(player, "transform view").AddComponent<BetterPhotonTransformView>());
            var spawned = Parts.Child(player, "spawned").AddComponent<SpawnedPlayerHandler>();
            spawned.PlayableEntity = player;
            Set(player, "spawnedPlayerHandler", spawned);
            var icons = Parts.Child(player, "icons").AddComponent<PlayerAnimatedIcons>();
            Set(icons, "animations", Activator.CreateInstance(Fields.Type(icons, "animations")));
            Set(player, "playerAnimatedIcons", icons);
            object animator = new PlayableEntity.PlayerAnimator();
            Set(animator, "animator", Parts.Child(player, "animator").AddComponent<Animator>());
            Set(player, "playerAnimator", animator);
        }

        public void Dispose()
        {
            Errors.Dispose();
            foreach (var player in Players)
            {
                PlayableEntity.PlayableEntities.Remove(player.UserID);
                PlayerController.PlayerControllers.Remove(player.UserID);
            }
            PlayerController.LocalPlayerController = null;
            LocalPlayer.Instance.controller = null;
            DetectiveSystem.Reset();
            foreach (var client in clients) client.Disconnect();
            PhotonNetwork.Disconnect();
            // The room client lets the room go on its next frame.
            EngineLoop.RunFrame();
            foreach (var obj in objects) if (obj != null) Object.DestroyImmediate(obj);
            // What the roles made meanwhile (their buttons, the HUD).
            foreach (var go in Object.FindObjectsOfType<GameObject>(true))
                if (go != null && go.transform.parent == null && !before.Contains(go)) Object.DestroyImmediate(go);
        }
    }
}
